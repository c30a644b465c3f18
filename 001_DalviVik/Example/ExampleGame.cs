/*
 * Shows the DalviVik library at work: LoadContent builds one 128x128 tile sheet in code and uses
 * it for a tiled map, an animation and a button. Update pans and zooms the map, steps the
 * animation, toggles the button on taps and prints finger lists and gestures to the console. Draw
 * renders all of it in one SpriteBatch pass. Main adds a TouchScreen component, so the left mouse
 * button acts as one finger.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using DalviVik;
using PhoneStubs;

namespace DalviVik.Example
{
    /// <summary>
    /// 範例: 地圖(方向鍵移動, 滾輪或+/-縮放), 線條與動畫, 按鈕, 觸控與手勢
    /// </summary>
    public class ExampleGame : Game
    {
        GraphicsDeviceManager graphicsDeviceManager;
        SpriteBatch spriteBatch;
        DalroroMap map;
        Drawing line;
        Drawing animation;
        ControlSprite button;
        GetTouch tapTouch;
        GetTouch gestureTouch;
        int lastWheel;
        string lastFingers = string.Empty;

        public ExampleGame()
        {
            // An 800x480 back buffer, the size the button at (680, 400) and the lines reaching x
            // 780 are placed for.
            graphicsDeviceManager = new GraphicsDeviceManager(this);
            graphicsDeviceManager.PreferredBackBufferWidth = 800;
            graphicsDeviceManager.PreferredBackBufferHeight = 480;
            // 50 ms a frame, so an UpdateTime of 0.5 s steps the animation every 10 frames.
            TargetElapsedTime = TimeSpan.FromMilliseconds(50);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // A 128x128 sheet of four 64x64 tiles: red, green, blue and yellow, each with a dark edge.
            Color[] tileColors = { Color.Red, Color.Green, Color.Blue, Color.Yellow };
            Color[] pixels = new Color[128 * 128];
            // Worked example: i = 9030 gives x 70 and y 70, both past the 4-pixel edge, so the
            // tile index is 70/64 + 70/64*2 = 3, yellow; i = 200 gives y 1 and is black edge.
            for (int i = 0; i < pixels.Length; i++)
            {
                int x = i % 128, y = i / 128;
                pixels[i] = x % 64 < 4 || y % 64 < 4 ? Color.Black : tileColors[x / 64 + y / 64 * 2];
            }
            Texture2D sheet = new Texture2D(GraphicsDevice, 128, 128);
            sheet.SetData(pixels);

            int[,] mapBmp = new int[6, 8];
            // Each cell takes (row + column) % 4, so tile numbers run along the diagonals; cell
            // [1, 2] holds 3.
            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 8; j++)
                    mapBmp[i, j] = (i + j) % 4;
            map = new DalroroMap(mapBmp, new Matrixs(sheet, 0.1f, 4, 2, 2, 64, 64), new Rectangle(20, 20, 460, 300));
            map.Scale = new Vector2(0.5f);
            map.Position -= new Vector2(60, 60);

            line = new Drawing(GraphicsDevice, Color.Black, 3, 0.9f, 12);
            animation = new Drawing(sheet, Color.White, 40, 0.9f, new Rectangle(0, 0, 64, 64));
            // UpdateTime is in ticks of 100 ns, so half a second is 5,000,000.
            animation.UpdateTime = (int)TimeSpan.FromSeconds(0.5).Ticks;

            // The source rectangle (64, 0, 64, 64) is the sheet's top-right tile, green; Control
            // starts at Start and is what the next tap hands to ProceduresState.
            button = new ControlSprite(sheet, new Rectangle(64, 0, 64, 64), Vector2.One, 0.8f, GameState.Start, new Vector2(680, 400));
            tapTouch = new GetTouch();
            gestureTouch = new GetTouch(GestureType.Tap | GestureType.FreeDrag | GestureType.DragComplete);
            Procedures.ProceduresState = GameState.Menu;
        }

        protected override void Update(GameTime gameTime)
        {
            KeyboardState keys = Keyboard.GetState();
            MouseState mouse = Mouse.GetState();
            Vector2 move = Vector2.Zero;
            if (keys.IsKeyDown(Keys.Left)) move.X -= 4;
            if (keys.IsKeyDown(Keys.Right)) move.X += 4;
            if (keys.IsKeyDown(Keys.Up)) move.Y -= 4;
            if (keys.IsKeyDown(Keys.Down)) move.Y += 4;
            // Subtracting makes the map move opposite to the arrow held, 4 pixels each 50 ms
            // frame: holding Left adds 4 to Position.X.
            map.Position -= move;
            // Zoom changes 5% per frame while a key is held, and once per frame when the wheel
            // differs from the last frame's value; holding + and - together applies both.
            if (keys.IsKeyDown(Keys.OemPlus) || keys.IsKeyDown(Keys.Add) || mouse.ScrollWheelValue > lastWheel)
                map.ScaleMap(map.Scale * 1.05f);
            if (keys.IsKeyDown(Keys.OemMinus) || keys.IsKeyDown(Keys.Subtract) || mouse.ScrollWheelValue < lastWheel)
                map.ScaleMap(map.Scale / 1.05f);
            lastWheel = mouse.ScrollWheelValue;

            animation.UpdateLine(gameTime);

            Point tapPoint;
            if (tapTouch.IsTap(out tapPoint) && button.Bounds.Contains(tapPoint))
            {
                // The state takes the button's current Control, then Control flips, so taps
                // alternate Start, Stop, Start.
                Procedures.ProceduresState = button.Control;
                button.Control = button.Control == GameState.Start ? GameState.Stop : GameState.Start;
                Console.WriteLine("Tap on the button: Procedures state is " + Procedures.ProceduresState);
            }
            // The button shows pressed (gray in Draw) only while a finger is down inside its
            // bounds.
            button.IsDown = tapTouch.IsDown && button.Bounds.Contains(tapPoint);

            List<Vector2> fingers = gestureTouch.GetTouchInput();
            string fingerText = string.Join(" ", fingers);
            if (fingerText != lastFingers)
                Console.WriteLine("Fingers down: " + (fingers.Count == 0 ? "none" : fingerText));
            lastFingers = fingerText;

            Point position, position2, delta, delta2;
            GestureType gesture = gestureTouch.GetTouchInput(out position, out position2, out delta, out delta2);
            if (gesture != GestureType.None)
                Console.WriteLine("Gesture: " + gesture + " at " + position + " delta " + delta);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.White);
            // FrontToBack orders sprites by layer depth, not by the order of the draw calls below.
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);
            map.Draw(gameTime, spriteBatch);
            line.DrawLine(spriteBatch, new Vector2(520, 40), new Vector2(780, 120));
            line.DrawDottedLine(spriteBatch, new Vector2(520, 80), new Vector2(780, 160));
            animation.DrawLine(spriteBatch, new Vector2(520, 240), new Vector2(600, 240));
            button.Draw(gameTime, spriteBatch, button.IsDown ? Color.Gray : Color.White);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        static void Main()
        {
            using (ExampleGame game = new ExampleGame())
            {
                // Added before Run so it takes part in every frame's Update.
                game.Components.Add(new TouchScreen(game));
                game.Run();
            }
        }
    }
}
