/*
 * Defines one on-screen key by its centre point and box size, and draws its image from the shared
 * ControlState.TextureMatrix texture. The source rectangle is looked up by keyName in a table the
 * caller passes to each Draw call. The key can be drawn from a PuKePai table, either fitted or
 * stretched, or as a row of character glyphs spelling the text from Calculator.NameToCtrl. Bounds
 * gives the hit rectangle centred on the same position the drawing uses.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using DalviVik;
using Microsoft.Xna.Framework.Graphics;
namespace To24Game
{
    public class ControlKey
    {
        /// <summary>
        /// Used both as the lookup key into the caller's rectangle tables and as the input to
        /// Calculator.NameToCtrl for KeyName.
        /// </summary>
        public PuKePai keyName;
        public Point side;//控键本身的尺寸
        public Vector2 position;//控键在图片中的位置
        public Color color;//控键的颜色
        /// <summary>
        /// The constructor sets this to 0.6; under the FrontToBack sort it decides whether the key
        /// is drawn over or under other sprites.
        /// </summary>
        public float layerDepth;//控键的层级
        /// <summary>
        /// 对应按键的名称
        /// </summary>
        public string KeyName
        {
            get
            {
                return Calculator.NameToCtrl(keyName);
            }
        }
        public Rectangle Bounds
        {
            get
            {
                Rectangle result;
                // The rectangle is centred on position, for example side (60,80) at position
                // (100,200) gives (70,160,60,80).
                result = new Rectangle((int)(position.X - side.X / 2f), (int)(position.Y - side.Y / 2f), side.X, side.Y);
                return result;
            }
        }
        /// <summary>
        /// 按键控制器构造方法
        /// </summary>
        /// <param name="paramSide">按键控制器尺寸</param>
        /// <param name="paramPosition">按键控制器位置</param>
        /// <param name="paramKeyName">按键名称</param>
        public ControlKey(Point paramSide, Vector2 paramPosition, PuKePai paramKeyName)
        {
            keyName = paramKeyName;
            position = paramPosition;
            side = paramSide;
            layerDepth = 0.6f;
            color = Color.White;
        }
        /// <summary>
        /// 按键控制器的绘制程序
        /// </summary>
        /// <param name="paramColor">位图颜色</param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Dictionary<PuKePai, Rectangle> paramPuKePaiMatrix, Color paramColor)
        {
            // Uses the smaller of the two axis ratios so the whole image fits inside side while
            // keeping its shape, for example a 120x160 source in a 60x100 key gives min(0.5,
            // 0.625) = 0.5.
            float myScale = side.X / (float)paramPuKePaiMatrix[keyName].Width < side.Y / (float)paramPuKePaiMatrix[keyName].Height ? side.X / (float)paramPuKePaiMatrix[keyName].Width : side.Y / (float)paramPuKePaiMatrix[keyName].Height;
            // Capped at 1 so small images are never enlarged, only shrunk.
            myScale = myScale > 1 ? 1f : myScale;
            //绘制的时候对图量进行缩放
            spriteBatch.Draw(ControlState.TextureMatrix, position, paramPuKePaiMatrix[keyName], paramColor, 0.0f,
                new Vector2(paramPuKePaiMatrix[keyName].Width / 2, paramPuKePaiMatrix[keyName].Height / 2),
                myScale, SpriteEffects.None, layerDepth);
        }

        /// <summary>
        /// Unlike the overload above, this scales each axis on its own so the image fills paramSide
        /// exactly, for example a 120x160 source with paramSide (60,80) gives the scale (0.5, 0.5).
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Dictionary<PuKePai, Rectangle> paramPuKePaiMatrix, Color paramColor, Point paramSide)
        {
            //创建里缩放向量
            Vector2 mySideZoom = new Vector2((float)paramSide.X / (float)paramPuKePaiMatrix[keyName].Width, (float)paramSide.Y / (float)paramPuKePaiMatrix[keyName].Height);
            //绘制的时候对图量进行缩放
            spriteBatch.Draw(ControlState.TextureMatrix, position, paramPuKePaiMatrix[keyName], paramColor, 0.0f,
                new Vector2(paramPuKePaiMatrix[keyName].Width / 2, paramPuKePaiMatrix[keyName].Height / 2),
                mySideZoom, SpriteEffects.None, layerDepth);
        }
        /// <summary>
        /// 按键控制器绘制程序
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Dictionary<char, Rectangle> paramNumMatrix)
        {
            int tempFlag;
            // Only text that parses as an integer is spelled out glyph by glyph; any other text
            // falls to the single '?' glyph in the else branch.
            if (int.TryParse(KeyName, out tempFlag))
            {
                //字符串有效
                float tempAllWidth = 0f, tempAllHeight = 0f;
                float tempScale;
                Vector2 tempPositon;
                foreach (char item in KeyName)
                {
                    // The row's width is the sum of the glyph widths and its height is the tallest
                    // glyph, which the fit below uses.
                    tempAllWidth += paramNumMatrix[item].Width;
                    tempAllHeight = tempAllHeight < paramNumMatrix[item].Height ? paramNumMatrix[item].Height : tempAllHeight;
                }
                // Fits the whole row into side, for example glyphs 20 and 20 wide with heights 30
                // and 32 in a 30x40 key give min(30/40, 40/32) = 0.75.
                tempScale = side.X / tempAllWidth < side.Y / tempAllHeight ? side.X / tempAllWidth : side.Y / tempAllHeight;
                tempScale = tempScale > 1 ? 1f : tempScale;
                tempAllWidth *= tempScale;
                tempAllHeight *= tempScale;
                // Starts at the left edge of the scaled row so it ends up centred on position.X;
                // in the example above that is position.X - 15.
                tempPositon = new Vector2(position.X - tempAllWidth / 2, position.Y);
                foreach (char item in KeyName)
                {
                    // Steps half a scaled glyph width before drawing, because the origin is the
                    // glyph centre, and the other half after, so in the example the glyphs are
                    // centred at -7.5 and +7.5.
                    tempPositon.X += tempScale * paramNumMatrix[item].Width / 2;
                    spriteBatch.Draw(ControlState.TextureMatrix, tempPositon, paramNumMatrix[item], color, 0.0f,
                    new Vector2(paramNumMatrix[item].Width / 2, paramNumMatrix[item].Height / 2), tempScale,
                    SpriteEffects.None, layerDepth);
                    tempPositon.X += tempScale * paramNumMatrix[item].Width / 2;
                }
            }
            else
            {
                //字符串无效,否则
                float tempScale = side.X / (float)paramNumMatrix['?'].Width < side.Y / (float)paramNumMatrix['?'].Height ? side.X / (float)paramNumMatrix['?'].Width : side.Y / (float)paramNumMatrix['?'].Height;
                tempScale = tempScale > 1 ? 1f : tempScale;
                //绘制的时候对图量进行缩放
                spriteBatch.Draw(ControlState.TextureMatrix, position, paramNumMatrix['?'], color, 0.0f,
                    new Vector2(paramNumMatrix['?'].Width / 2, paramNumMatrix['?'].Height / 2),
                    tempScale, SpriteEffects.None, layerDepth);
            }
        }
        /// <summary>
        /// 按键控制器绘制程序
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Dictionary<PuKePai, Rectangle> paramPuKePaiMatrix)
        {
            // Draws with the key's own color field rather than a colour passed in.
            Draw(gameTime, spriteBatch, paramPuKePaiMatrix, color);
        }
    }
}
