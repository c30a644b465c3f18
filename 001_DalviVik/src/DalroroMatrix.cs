using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace DalviVik
{
    #region 矩陣基礎
    /// <summary>
    /// 記錄矩陣的位置及大小
    /// </summary>
    public class DalroroMatrix
    {
        /// <summary>
        /// 作圖的厚度。
        /// </summary>
        public float layerDepth;
        /// <summary>
        /// 表示位置的變數
        /// </summary>
        public Vector2 position;
        /// <summary>
        /// 支援這些矩陣的影象場所。
        /// </summary>
        public Rectangle sourceRectangle;
        /// <summary>
        /// 旋轉
        /// </summary>
        public float rotation;
        /// <summary>
        /// 支持這些矩陣的原因影象地點之一，來衡量他們。
        /// </summary>
        public Vector2 origin;
        /// <summary>
        /// 作圖塗上的顏色。
        /// </summary>
        public Color color;
        /// <summary>
        /// 縮放。
        /// </summary>
        public Vector2 scale;
        /// <summary>
        /// 表示其大小。
        /// </summary>
        public Point Side
        {
            // Side is derived from scale, not stored. For example, scale 2 on a 32-pixel source
            // width gives 64, and the int cast truncates any fraction.
            get { return new Point((int)(scale.X * sourceRectangle.Width), (int)(scale.Y * sourceRectangle.Height)); }
            // Setting Side rewrites scale as target size over source size, so a zero-width or
            // zero-height sourceRectangle gives an infinite or NaN scale.
            set { scale = new Vector2((float)value.X / sourceRectangle.Width, (float)value.Y / sourceRectangle.Height); }
        }
        /// <summary>
        /// 表示其位置和大小。
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                // The left and top edges are found by moving back from position by the scaled
                // origin. For example, position 100, origin 16 and scale 2 give a left edge of 68.
                return new Rectangle((int)(position.X - origin.X * scale.X), (int)(position.Y - origin.Y * scale.Y), Side.X, Side.Y);
            }
            set
            {
                // This assigns scale through the Side setter, so the new width and height become a
                // ratio of sourceRectangle.
                Side = new Point(value.Width, value.Height);
                // Side is set first, so the origin offset is taken at the new scale.
                position = new Vector2(value.X + origin.X * scale.X, value.Y + origin.Y * scale.Y);
            }
        }
        /// <summary>
        /// 見綁定做個類的時候
        /// </summary>
        /// <param name="paramSideMatrix">支援這些矩陣的影象場所。</param>
        /// <param name="paramLayerDepth">作圖的厚度。</param>
        /// <param name="paramColor">作圖塗上的顏色。</param>
        public DalroroMatrix(Rectangle paramSideMatrix, float paramLayerDepth, Color paramColor)
        {
            sourceRectangle = paramSideMatrix;
            layerDepth = paramLayerDepth;
            color = paramColor;
            rotation = 0.0f;
            // The origin is the centre of the source frame, so rotation turns around the middle.
            // Position and scale are left at their defaults, so scale is zero until Side or scale
            // is set.
            origin = new Vector2(paramSideMatrix.Width, paramSideMatrix.Height) / new Vector2(2, 2);
        }
        /// <summary>
        /// 做一個類的時候
        /// </summary>
        /// <param name="paramSideMatrix">支援這些矩陣的影象場所。</param>
        /// <param name="paramLayerDepth">作圖的厚度。</param>
        /// <param name="paramPosition">表示位置的變數</param>
        /// <param name="paramSide">創造其大小。</param>
        /// <param name="paramColor">作圖塗上的顏色。</param>
        public DalroroMatrix(Rectangle paramSideMatrix, float paramLayerDepth, Vector2 paramPosition, Point paramSide, Color paramColor)
        {
            sourceRectangle = paramSideMatrix;
            layerDepth = paramLayerDepth;
            position = paramPosition;
            // Side is assigned after sourceRectangle because its setter divides by the source
            // width and height.
            Side = paramSide;
            color = paramColor;
            rotation = 0.0f;
            // For example, a 32 by 48 frame gets origin (16, 24). Odd sizes keep the half pixel
            // because the division is in floating point.
            origin = new Vector2(paramSideMatrix.Width, paramSideMatrix.Height) / new Vector2(2, 2);
        }
        /// <summary>
        /// 做一個類的時候
        /// </summary>
        /// <param name="paramSideMatrix">支援這些矩陣的影象場所。</param>
        /// <param name="paramLayerDepth">作圖的厚度。</param>
        /// <param name="paramPosition">表示位置的變數</param>
        /// <param name="paramSide">創造其大小。</param>
        /// <param name="paramColor">作圖塗上的顏色。</param>
        /// <param name="paramRotation">旋轉</param>
        public DalroroMatrix(Rectangle paramSideMatrix, float paramLayerDepth, Vector2 paramPosition, Point paramSide, Color paramColor, float paramRotation)
        {
            sourceRectangle = paramSideMatrix;
            layerDepth = paramLayerDepth;
            position = paramPosition;
            Side = paramSide;
            color = paramColor;
            rotation = paramRotation;
            origin = new Vector2(paramSideMatrix.Width, paramSideMatrix.Height) / new Vector2(2, 2);
        }
        /// <summary>
        /// 做一個類的時候
        /// </summary>
        /// <param name="paramSideMatrix">支援這些矩陣的影象場所。</param>
        /// <param name="paramLayerDepth">作圖的厚度。</param>
        /// <param name="paramPosition">表示位置的變數</param>
        /// <param name="paramSide">創造其大小。</param>
        /// <param name="paramColor">作圖塗上的顏色。</param>
        /// <param name="paramRotation">旋轉</param>
        /// <param name="paramOrigin">支持這些矩陣的原因影象地點之一，來衡量他們。</param>
        public DalroroMatrix(Rectangle paramSideMatrix, float paramLayerDepth, Vector2 paramPosition, Point paramSide, Color paramColor, float paramRotation, Vector2 paramOrigin)
        {
            sourceRectangle = paramSideMatrix;
            layerDepth = paramLayerDepth;
            position = paramPosition;
            Side = paramSide;
            color = paramColor;
            rotation = paramRotation;
            // Only this constructor takes the origin from the caller instead of centring it on the
            // frame.
            origin = paramOrigin;
        }
        /// <summary>
        /// 畫出一個矩陣
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="gameTime">遊戲時間</param>
        /// <param name="spriteBatch">畫筆物件</param>
        public void Draw(Texture2D paramTexture, GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The scale is rebuilt from Side, which was itself truncated to whole pixels, so it
            // can differ slightly from the stored scale field.
            spriteBatch.Draw(paramTexture, position, sourceRectangle, color, rotation, origin, new Vector2((float)Side.X / (float)sourceRectangle.Width, (float)Side.Y / (float)sourceRectangle.Height), SpriteEffects.None, layerDepth);
        }
        /// <summary>
        /// 畫出一個矩陣
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="gameTime">遊戲時間</param>
        /// <param name="spriteBatch">畫筆物件</param>
        public void Draw(Texture2D paramTexture, GameTime gameTime, SpriteBatch spriteBatch, SpriteEffects paramSpriteEffects)
        {
            spriteBatch.Draw(paramTexture, position, sourceRectangle, color, rotation, origin, new Vector2((float)Side.X / (float)sourceRectangle.Width, (float)Side.Y / (float)sourceRectangle.Height), paramSpriteEffects, layerDepth);
        }
        /// <summary>
        /// 畫出一個矩陣
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="gameTime">遊戲時間</param>
        /// <param name="spriteBatch">畫筆物件</param>
        /// <param name="paramColor">作圖塗上的顏色。</param>
        public void Draw(Texture2D paramTexture, GameTime gameTime, SpriteBatch spriteBatch, Color paramColor)
        {
            spriteBatch.Draw(paramTexture, position, sourceRectangle, paramColor, rotation, origin, new Vector2((float)Side.X / (float)sourceRectangle.Width, (float)Side.Y / (float)sourceRectangle.Height), SpriteEffects.None, layerDepth);
        }
        /// <summary>
        /// 畫出一個矩陣
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="gameTime">遊戲時間</param>
        /// <param name="paramSide">保護大小。</param>
        /// <param name="spriteBatch">畫筆物件</param>
        /// <param name="paramPosition">表示位置的變數</param>
        public void Draw(Texture2D paramTexture, Point paramSide, GameTime gameTime, SpriteBatch spriteBatch, Vector2 paramPosition)
        {
            // The size given here only affects this draw call. The stored scale and position stay
            // unchanged.
            spriteBatch.Draw(paramTexture, paramPosition, sourceRectangle, color, rotation, origin, new Vector2((float)paramSide.X / (float)sourceRectangle.Width, (float)paramSide.Y / (float)sourceRectangle.Height), SpriteEffects.None, layerDepth);
        }
        /// <summary>
        /// 畫出一個矩陣
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="gameTime">遊戲時間</param>
        /// <param name="paramSide">保護大小。</param>
        /// <param name="spriteBatch">畫筆物件</param>
        /// <param name="paramPosition">表示位置的變數</param>
        /// <param name="paramColor">作圖塗上的顏色。</param>
        public void Draw(Texture2D paramTexture, Point paramSide, GameTime gameTime, SpriteBatch spriteBatch, Vector2 paramPosition, Color paramColor)
        {
            spriteBatch.Draw(paramTexture, paramPosition, sourceRectangle, paramColor, rotation, origin, new Vector2((float)paramSide.X / (float)sourceRectangle.Width, (float)paramSide.Y / (float)sourceRectangle.Height), SpriteEffects.None, layerDepth);
        }
        /// <summary>
        /// 畫出一個矩陣
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="gameTime">遊戲時間</param>
        /// <param name="paramSide">保護大小。</param>
        /// <param name="spriteBatch">畫筆物件</param>
        /// <param name="paramPosition">表示位置的變數</param>
        /// <param name="paramColor">作圖塗上的顏色。</param>
        /// <param name="paramLayerDepth">作圖的厚度。</param>
        public void Draw(Texture2D paramTexture, Point paramSide, GameTime gameTime, SpriteBatch spriteBatch, Vector2 paramPosition, Color paramColor, float paramLayerDepth)
        {
            spriteBatch.Draw(paramTexture, paramPosition, sourceRectangle, paramColor, rotation, origin, new Vector2((float)paramSide.X / (float)sourceRectangle.Width, (float)paramSide.Y / (float)sourceRectangle.Height), SpriteEffects.None, paramLayerDepth);
        }
        /// <summary>
        /// 畫出一個矩陣
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="gameTime">遊戲時間</param>
        /// <param name="paramSide">保護大小。</param>
        /// <param name="spriteBatch">畫筆物件</param>
        /// <param name="paramPosition">表示位置的變數</param>
        /// <param name="paramColor">作圖塗上的顏色。</param>
        /// <param name="paramLayerDepth">作圖的厚度。</param>
        /// <param name="paramRotation">旋轉</param>
        public void Draw(Texture2D paramTexture, Point paramSide, GameTime gameTime, SpriteBatch spriteBatch, Vector2 paramPosition, Color paramColor, float paramLayerDepth, float paramRotation)
        {
            // The rotation given here replaces the stored rotation for this call only.
            spriteBatch.Draw(paramTexture, paramPosition, sourceRectangle, paramColor, paramRotation, origin, new Vector2((float)paramSide.X / (float)sourceRectangle.Width, (float)paramSide.Y / (float)sourceRectangle.Height), SpriteEffects.None, paramLayerDepth);
        }
    }
    #endregion
}
