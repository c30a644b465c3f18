using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace DalviVik
{
    /// <summary>
    /// 控制角色類別
    /// </summary>
    public class ControlSprite : Sprite
    {
        /// <summary>
        /// 控制角色的類別屬性
        /// </summary>
        private GameState control;
        /// <summary>
        /// Press state is only stored here; the caller sets and clears it.
        /// </summary>
        private bool isDown;
        /// <summary>
        /// 取得控制角色的按鈕範圍
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                // The origin is in unscaled texture pixels, so it is scaled like width and height.
                return new Rectangle(
                    (int)(position.X - origin.X * scale.X),
                    (int)(position.Y - origin.Y * scale.Y),
                    (int)(sourceRectangle.Width * scale.X),
                    (int)(sourceRectangle.Height * scale.Y));
            }
            set
            {
                // An empty source rectangle divides by zero and gives an infinite or NaN scale.
                scale.X = (float)value.Width / sourceRectangle.Width;
                scale.Y = (float)value.Height / sourceRectangle.Height;
                // Drawing is about the origin, so the position is the box corner moved in by the
                // origin at the new scale.
                this.position = new Vector2(value.X + origin.X * scale.X, value.Y + origin.Y * scale.Y);
            }
        }
        /// <summary>
        /// 繞取得遊戲控制狀態
        /// </summary>
        public GameState Control
        {
            get { return control; }
            set { control = value; }
        }
        /// <summary>
        /// 是否被按下
        /// </summary>
        public bool IsDown
        {
            get { return isDown; }
            set { isDown = value; }
        }
        /// <summary>
        /// 繞初始化物件
        /// </summary>
        /// <param name="paramTexture">替換材質</param>
        /// <param name="paramSourceRectangle">來源材質範圍</param>
        /// <param name="paramScale">繪製比例</param>
        /// <param name="paramLayerDepth">繪製層次</param>
        public ControlSprite(
            Texture2D paramTexture,
            Rectangle paramSourceRectangle,
            Vector2 paramScale,
            float paramLayerDepth)
            : base(
                paramTexture,
                Vector2.Zero,
                paramSourceRectangle,
                Color.White,
                paramLayerDepth)
        {
            // GameState.NULL marks a button with no control assigned.
            this.Control = GameState.NULL;
            // The base constructor sets scale to one, so the given scale is applied afterwards.
            this.scale = paramScale;
            this.IsDown = false;
        }
        /// <summary>
        /// 繞初始化物件
        /// </summary>
        /// <param name="paramTexture">替換材質</param>
        /// <param name="paramSourceRectangle">來源材質範圍</param>
        /// <param name="paramScale">繪製比例</param>
        /// <param name="paramLayerDepth">繪製層次</param>
        /// <param name="paramPosition">指定位置</param>
        public ControlSprite(
            Texture2D paramTexture,
            Rectangle paramSourceRectangle,
            Vector2 paramScale,
            float paramLayerDepth,
            Vector2 paramPosition)
            : base(
                paramTexture,
                paramPosition,
                paramSourceRectangle,
                Color.White,
                paramLayerDepth)
        {
            // Same as the first form but with a given position; the origin stays at the centre of
            // the source rectangle.
            this.Control = GameState.NULL;
            this.scale = paramScale;
            this.IsDown = false;
        }
        /// <summary>
        /// 指定控制內容並初始化
        /// </summary>
        /// <param name="paramTexture">替換材質</param>
        /// <param name="paramSourceRectangle">來源材質範圍</param>
        /// <param name="paramScale">繪製比例</param>
        /// <param name="paramLayerDepth">繪製層次</param>
        /// <param name="paramGameState">指定控制類型</param>
        /// <param name="paramPosition">指定位置</param>
        public ControlSprite(
            Texture2D paramTexture,
            Rectangle paramSourceRectangle,
            Vector2 paramScale,
            float paramLayerDepth,
            GameState paramGameState,
            Vector2 paramPosition)
            : base(
                paramTexture,
                paramPosition,
                paramSourceRectangle,
                Color.White,
                paramLayerDepth)
        {
            // Only this form sets a control at construction; the others leave GameState.NULL.
            this.Control = paramGameState;
            this.scale = paramScale;
            this.IsDown = false;
        }
        /// <summary>
        /// 繪製按鈕
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Draws with the sprite's own colour; the overload below tints without changing it.
            spriteBatch.Draw(
                texture,
                position,
                sourceRectangle,
                color,
                rotation,
                origin,
                scale,
                effects,
                layerDepth);
        }
        /// <summary>
        /// 繪製按鈕
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="color">顏色</param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Color color)
        {
            // The color parameter hides the field, so this tint is used for this call only.
            spriteBatch.Draw(
                texture,
                position,
                sourceRectangle,
                color,
                rotation,
                origin,
                scale,
                effects,
                layerDepth);
        }
    }
}
