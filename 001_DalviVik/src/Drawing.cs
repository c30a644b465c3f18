/*
 * Draws lines and dotted lines by stretching, rotating or stamping one texture region with
 * SpriteBatch, and can step that region across a sprite sheet to animate it. Each constructor
 * either builds a 1x1 white texture on the graphics device or takes a supplied texture, then sets
 * the SourceRectangle, Width, LineColor, LayerDepth, UpdateTime and Dotted values that the draw
 * calls read. UpdateLine moves the private sourceRectangle from frame to frame, and both DrawLine
 * and DrawDottedLine draw that current frame. Calling UpdateLine once per update before drawing
 * therefore animates every line drawn from this instance. Widths are given in pixels and turned
 * into a scale by dividing by the frame's height.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace DalviVik
{
    /// <summary>
    /// 用來畫一些簡單的線條或動畫
    /// </summary>
    public class Drawing
    {
        #region 記錄工具

        /// <summary>
        /// 來源矩陣
        /// </summary>
        private Rectangle sourceRectangle;

        /// <summary>
        /// 虛線距離
        /// </summary>
        private float dotted;

        /// <summary>
        /// 更新畫面時間
        /// </summary>
        private int updateTime;

        /// <summary>
        /// 只有一個點用來作畫
        /// </summary>
        public Texture2D BitPoint;

        /// <summary>
        /// 寬度
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// 虛線距離
        /// </summary>
        public float Dotted
        {
            // Zero is rejected so the dotted-line loop always has a step to take. The getter still
            // returns 1 while the field holds its default zero, before any nonzero value has been
            // stored.
            set { if (value != 0.0f) { dotted = value; }; }
            get { return dotted == 0 ? 1 : dotted; }
        }

        /// <summary>
        /// 顏色
        /// </summary>
        public Color LineColor { get; set; }

        /// <summary>
        /// 厚度
        /// </summary>
        public float LayerDepth { get; set; }

        /// <summary>
        /// 來源矩陣
        /// </summary>
        public Rectangle SourceRectangle
        {
            get { return sourceRectangle; }
            set { sourceRectangle = value; }
        }

        /// <summary>
        /// 更新畫面時間
        /// </summary>
        public int UpdateTime
        {
            // The value is kept at 1 or more on both read and write, because UpdateLine uses it as
            // an integer modulus and a zero divisor would throw DivideByZeroException.
            get { return updateTime > 1 ? updateTime : 1; }
            set { updateTime = value > 1 ? value : 1; }
        }
        #endregion
        #region  初始化畫出束點
        /// <summary>
        /// 建構 +生成一個白色點
        /// </summary>
        /// <param name="graphicsDevice">遊戲設備</param>
        public Drawing(GraphicsDevice graphicsDevice)
        {
            // A single white pixel lets LineColor alone decide the drawn colour. SourceRectangle
            // then covers that one pixel, so lengths and widths in pixels equal the scale values.
            BitPoint = new Texture2D(graphicsDevice, 1, 1);
            BitPoint.SetData(new[] { Color.White });
            Width = 1;
            LineColor = Color.White;
            LayerDepth = 1;
            SourceRectangle = BitPoint.Bounds;
            UpdateTime = 1;
            // Dotted is set after SourceRectangle because it reads that rectangle's width; with
            // the 1x1 pixel the default spacing is 1 pixel.
            Dotted = SourceRectangle.Width;
        }
        /// <summary>
        /// 建構 +生成一個白色點
        /// </summary>
        /// <param name="graphicsDevice">遊戲設備</param>
        /// <param name="paramLineColor">顏色變數</param>
        /// <param name="paramWidth">寬度變數</param>
        /// <param name="paramLayerDepth">厚度變數</param>
        public Drawing(GraphicsDevice graphicsDevice, Color paramLineColor, float paramWidth, float paramLayerDepth)
        {
            BitPoint = new Texture2D(graphicsDevice, 1, 1);
            BitPoint.SetData(new[] { Color.White });
            Width = paramWidth;
            LineColor = paramLineColor;
            LayerDepth = paramLayerDepth;
            SourceRectangle = BitPoint.Bounds;
            UpdateTime = 1;
            Dotted = SourceRectangle.Width;
        }

        /// <summary>
        /// 建構 +生成一個白色點
        /// </summary>
        /// <param name="graphicsDevice">遊戲設備</param>
        /// <param name="paramLineColor">顏色變數</param>
        /// <param name="paramWidth">寬度變數</param>
        /// <param name="paramLayerDepth">厚度變數</param>
        /// <param name="paramDotted">斷線寬度</param>
        public Drawing(GraphicsDevice graphicsDevice, Color paramLineColor, float paramWidth, float paramLayerDepth, float paramDotted)
        {
            BitPoint = new Texture2D(graphicsDevice, 1, 1);
            BitPoint.SetData(new[] { Color.White });
            Width = paramWidth;
            LineColor = paramLineColor;
            LayerDepth = paramLayerDepth;
            SourceRectangle = BitPoint.Bounds;
            UpdateTime = 1;
            Dotted = paramDotted;
        }

        /// <summary>
        /// 建構用
        /// </summary>
        /// <param name="patamTexture">預設導入點的Texture2D</param>
        public Drawing(Texture2D patamTexture)
        {
            // The supplied texture is used whole: SourceRectangle takes its full bounds, so
            // DrawLine stretches the entire image along the line unless SourceRectangle is later
            // set to a smaller frame.
            BitPoint = patamTexture;
            Width = 1;
            LineColor = Color.White;
            LayerDepth = 1;
            SourceRectangle = BitPoint.Bounds;
            UpdateTime = 1;
            Dotted = SourceRectangle.Width;
        }

        /// <summary>
        /// 建構用 +設定線條的顏色和大小
        /// </summary>
        public Drawing(Texture2D patamTexture, Color paramLineColor, float paramWidth, float paramLayerDepth)
        {
            BitPoint = patamTexture;
            Width = paramWidth;
            LineColor = paramLineColor;
            LayerDepth = paramLayerDepth;
            SourceRectangle = BitPoint.Bounds;
            UpdateTime = 1;
            Dotted = SourceRectangle.Width;
        }

        /// <summary>
        /// 建構用 +設定線條的顏色和大小
        /// </summary>
        public Drawing(Texture2D patamTexture, Color paramLineColor, float paramWidth, float paramLayerDepth, float paramDotted)
        {
            BitPoint = patamTexture;
            Width = paramWidth;
            LineColor = paramLineColor;
            LayerDepth = paramLayerDepth;
            SourceRectangle = BitPoint.Bounds;
            UpdateTime = 1;
            Dotted = paramDotted;
        }

        /// <summary>
        /// 建構用 +設定線條的顏色和大小
        /// </summary>
        public Drawing(Texture2D patamTexture, Color paramLineColor, float paramWidth, float paramLayerDepth, Rectangle paramSourceRectangle)
        {
            // A given source rectangle lets the first frame be one cell of a sprite sheet, which
            // UpdateLine then steps across. Dotted defaults to that frame's width.
            BitPoint = patamTexture;
            Width = paramWidth;
            LineColor = paramLineColor;
            LayerDepth = paramLayerDepth;
            SourceRectangle = paramSourceRectangle;
            UpdateTime = 1;
            Dotted = SourceRectangle.Width;
        }

        /// <summary>
        /// 建構用 +設定線條的顏色和大小
        /// </summary>
        public Drawing(Texture2D patamTexture, Color paramLineColor, float paramWidth, float paramLayerDepth, Rectangle paramSourceRectangle, float paramDotted)
        {
            BitPoint = patamTexture;
            Width = paramWidth;
            LineColor = paramLineColor;
            LayerDepth = paramLayerDepth;
            SourceRectangle = paramSourceRectangle;
            UpdateTime = 1;
            Dotted = paramDotted;
        }

        #endregion
        #region 畫出束點方法
        /// <summary>
        /// 更新畫面方法
        /// </summary>
        /// <param name="gameTime"></param>
        public void UpdateLine(GameTime gameTime)
        {
            // The frame moves only on calls where the total tick count is a multiple of
            // UpdateTime. X + 2*Width > texture width means no further whole frame fits to the
            // right of the current one, and the same test on Y means no further row fits below, so
            // the frame returns to the top-left. With the default 1x1 pixel both tests always hold
            // and the frame stays at (0, 0).
            if (gameTime.TotalGameTime.Ticks % UpdateTime == 0 && sourceRectangle.X + sourceRectangle.Width * 2 > BitPoint.Bounds.Width && sourceRectangle.Y + sourceRectangle.Height * 2 > BitPoint.Bounds.Height)
            {
                sourceRectangle.Y = sourceRectangle.X = 0;
            }
            else if (gameTime.TotalGameTime.Ticks % UpdateTime == 0 && sourceRectangle.X + sourceRectangle.Width * 2 > BitPoint.Bounds.Width)
            {
                // The current frame is the last one in its row, so the next frame starts the
                // following row at the left edge. Example: a 64-pixel-wide sheet with 16-pixel
                // frames gives X = 0, 16, 32, 48; at 48 the test 48 + 32 > 64 holds and X returns
                // to 0.
                sourceRectangle.X = 0;
                sourceRectangle.Y += sourceRectangle.Height;
            }
            else if (gameTime.TotalGameTime.Ticks % UpdateTime == 0)
            {
                // Otherwise the frame steps one frame width to the right.
                sourceRectangle.X += sourceRectangle.Width;
            }
        }

        /// <summary>
        /// 畫線方法
        /// </summary>
        /// <param name="spriteBatch">管理矩陣的圖片Class</param>
        /// <param name="point1">點1</param>
        /// <param name="point2">點2</param>
        public void DrawLine(SpriteBatch spriteBatch, Vector2 point1, Vector2 point2)
        {
            // The line is one sprite rotated to the direction from point1 to point2 and anchored
            // at its left edge, mid-height, so it starts exactly at point1 and its thickness is
            // centred on the line. Example: from (0,0) to (30,40) the distance is 50; a
            // 1-pixel-wide frame gets an X scale of 50, and a Width of 3 on a 1-pixel-high frame
            // gives a Y scale of 3.
            float angle = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);//取得弧度
            // The distance is divided by the frame width so the X scale stretches the frame over
            // the whole distance. Equal end points give a scale of 0 and nothing visible.
            float length = (point2 - point1).Length() / SourceRectangle.Width;
            spriteBatch.Draw(BitPoint, point1, sourceRectangle, LineColor, angle, new Vector2(0, SourceRectangle.Height / 2f), new Vector2(length, Width / SourceRectangle.Height), SpriteEffects.None, LayerDepth);
        }
        /// <summary>
        /// 畫線方法
        /// </summary>
        /// <param name="spriteBatch">管理矩陣的圖片Class</param>
        /// <param name="point1">點1</param>
        /// <param name="point2">點2</param>
        public void DrawLine(SpriteBatch spriteBatch, Vector2 point1, Vector2 point2, Color paramLineColor, float paramWidth, float paramLayerDepth)
        {
            // This works like the other DrawLine, but colour, pixel width and layer depth come
            // from the arguments and the instance properties are left unchanged.
            float angle = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);//取得弧度
            float length = (point2 - point1).Length() / SourceRectangle.Width;
            spriteBatch.Draw(BitPoint, point1, sourceRectangle, paramLineColor, angle, new Vector2(0, SourceRectangle.Height / 2f), new Vector2(length, paramWidth / SourceRectangle.Height), SpriteEffects.None, paramLayerDepth);
        }

        /// <summary>
        /// 畫虛線方法
        /// </summary>
        /// <param name="spriteBatch">管理矩陣的圖片Class</param>
        /// <param name="point1">點1</param>
        /// <param name="point2">點2</param>
        public void DrawDottedLine(SpriteBatch spriteBatch, Vector2 point1, Vector2 point2)
        {
            // Copies of the current frame are stamped along the line, one every Dotted pixels,
            // each centred on its point and scaled evenly by Width divided by the frame height.
            // point2 is read for the angle and length and is then reused as the step vector.
            float angle = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);//取得弧度
            float time = 0;
            float length = (point2 - point1).Length();
            // From here on, point2 holds the per-stamp step: a vector of length Dotted pointing
            // along the line.
            point2.X = (float)Math.Cos(angle) * Dotted;
            point2.Y = (float)Math.Sin(angle) * Dotted;

            // A stamp is drawn while the distance covered is still below the line length. Example:
            // length 10 with Dotted 3 stamps at distances 0, 3, 6 and 9, four stamps in all; equal
            // end points give length 0 and draw nothing.
            while (time < length)
            {
                // The single float scale sizes the stamp on both axes, and the centred origin
                // places each stamp's middle on the current point.
                spriteBatch.Draw(BitPoint, point1, sourceRectangle, LineColor, angle, new Vector2(SourceRectangle.Width, SourceRectangle.Height) / new Vector2(2), Width / SourceRectangle.Height, SpriteEffects.None, LayerDepth);
                time += point2.Length();
                point1 += point2;
            }
        }
        /// <summary>
        /// 畫虛線方法
        /// </summary>
        /// <param name="spriteBatch">管理矩陣的圖片Class</param>
        /// <param name="point1">點1</param>
        /// <param name="point2">點2</param>
        public void DrawDottedLine(SpriteBatch spriteBatch, Vector2 point1, Vector2 point2, Color paramLineColor, float paramWidth, float paramLayerDepth, float paramDotted)
        {
            // The stamping matches the other overload, but colour, pixel width, layer depth and
            // spacing all come from the arguments; the Dotted property is not read.
            float angle = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);//取得弧度
            float time = 0;
            float length = (point2 - point1).Length();
            // A paramDotted of zero is read as 1, as Dotted does, so the loop always has a step.
            if (paramDotted == 0) paramDotted = 1;
            point2.X = (float)Math.Cos(angle) * paramDotted;
            point2.Y = (float)Math.Sin(angle) * paramDotted;

            while (time < length)
            {
                spriteBatch.Draw(BitPoint, point1, sourceRectangle, paramLineColor, angle, new Vector2(SourceRectangle.Width, SourceRectangle.Height) / new Vector2(2), paramWidth / SourceRectangle.Height, SpriteEffects.None, paramLayerDepth);
                // The distance covered grows by the step's length, which is the absolute value of
                // paramDotted, until it reaches the line length.
                time += point2.Length();
                point1 += point2;
            }
        }
        #endregion
    }
}
