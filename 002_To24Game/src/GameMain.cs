/*
 * Hosts the game: it asks for an 800x480 full-screen landscape back buffer, runs updates at a
 * fixed rate and passes every Update and Draw to a single ControlState. Draw wraps all screen
 * drawing in one SpriteBatch with FrontToBack sorting, so the screens order their sprites through
 * layer depth rather than through call order.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using WPXnaAdvertising;
using DalviVik;

namespace To24Game
{
    public class GameMain : Game
    {
        GraphicsDeviceManager graphicsDeviceManager;
        SpriteBatch spriteBatch;

        ControlState controlState;
        public GameMain()
        {
            graphicsDeviceManager = new GraphicsDeviceManager(this);
            graphicsDeviceManager.IsFullScreen = true;
            graphicsDeviceManager.SupportedOrientations = DisplayOrientation.LandscapeLeft;
            graphicsDeviceManager.PreferredBackBufferWidth = 800;
            graphicsDeviceManager.PreferredBackBufferHeight = 480;
            Content.RootDirectory = "Content";
            // 333333 ticks is 33.3333 ms, so Update runs 30 times per second.
            TargetElapsedTime = TimeSpan.FromTicks(333333);
            InactiveSleepTime = TimeSpan.FromSeconds(1);
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Created here rather than in the constructor because ControlState loads textures,
            // which needs the graphics device to exist.
            controlState = new ControlState(this);
        }

        protected override void UnloadContent()
        {
            // The finalizer of ControlState never runs on exit, so the settings are saved here.
            IniData.InitSave("TFtest");
        }

        protected override void Update(GameTime gameTime)
        {
            controlState.Update(gameTime, this);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.AliceBlue);
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);
            controlState.Draw(gameTime, spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
