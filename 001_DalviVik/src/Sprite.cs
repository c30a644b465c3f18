using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace DalviVik
{
    /// <summary>
    /// 角色類別
    /// </summary>
    public abstract class Sprite
    {
        /// <summary>
        /// 材質
        /// </summary>
        public Texture2D texture;
        /// <summary>
        /// 位置
        /// </summary>
        public Vector2 position;
        /// <summary>
        /// 來源矩形
        /// </summary>
        public Rectangle sourceRectangle;
        /// <summary>
        /// 色相
        /// </summary>
        public Color color;
        /// <summary>
        /// 旋轉角度
        /// </summary>
        public float rotation;
        /// <summary>
        /// 縮放比例
        /// </summary>
        public Vector2 scale;
        /// <summary>
        /// 材質原點
        /// </summary>
        public Vector2 origin;
        /// <summary>
        /// 特效
        /// </summary>
        public SpriteEffects effects;
        /// <summary>
        /// 圖層深度
        /// </summary>
        public float layerDepth;

        /// <summary>
        /// 初始化
        /// </summary>
        public Sprite()
        {
            // The parameterless form leaves no texture and an empty source rectangle, so the
            // caller must set both before drawing.
            texture = null;
            position = Vector2.Zero;
            sourceRectangle = new Rectangle();
            // White leaves the texture colours unchanged when drawn.
            color = Color.White;
            rotation = 0;
            scale = Vector2.One;
            origin = Vector2.Zero;
            effects = SpriteEffects.None;
            layerDepth = 0;
        }
        /// <summary>
        /// 指派材質
        /// </summary>
        /// <param name="paramTexture">材質</param>
        /// <param name="paramPosition">位置</param>
        /// <param name="paramSourceRectangle">來源矩形</param>
        /// <param name="paramColor">顏色</param>
        /// <param name="paramLayerDepth">圖層深度</param>
        public Sprite(
            Texture2D paramTexture,
            Vector2 paramPosition,
            Rectangle paramSourceRectangle,
            Color paramColor,
            float paramLayerDepth)
        {
            texture = paramTexture;
            position = paramPosition;
            sourceRectangle = paramSourceRectangle;
            color = paramColor;
            rotation = 0;
            scale = Vector2.One;
            // The origin is the centre of the source rectangle, so a sprite cut from a sheet
            // rotates and aligns about its own centre.
            origin = new Vector2(paramSourceRectangle.Width, paramSourceRectangle.Height) / new Vector2(2, 2);
            effects = SpriteEffects.None;
            layerDepth = paramLayerDepth;
        }
        /// <summary>
        /// 透過完整參數進行初始化
        /// </summary>
        /// <param name="paramTexture">材質</param>
        /// <param name="paramPosition">位置</param>
        /// <param name="paramSourceRectangle">來源矩形</param>
        /// <param name="paramColor">顏色</param>
        /// <param name="paramRotation">角度</param>
        /// <param name="paramScale">縮放比例</param>
        /// <param name="paramOrigin">材質原點</param>
        /// <param name="paramEffects">特效</param>
        /// <param name="paramLayerDepth">圖層深度</param>
        public Sprite(
            Texture2D paramTexture,
            Vector2 paramPosition,
            Rectangle paramSourceRectangle,
            Color paramColor,
            float paramRotation,
            Vector2 paramScale,
            Vector2 paramOrigin,
            SpriteEffects paramEffects,
            float paramLayerDepth)
        {
            // This form copies every value as given and derives nothing.
            texture = paramTexture;
            position = paramPosition;
            sourceRectangle = paramSourceRectangle;
            color = paramColor;
            rotation = paramRotation;
            scale = paramScale;
            origin = paramOrigin;
            effects = paramEffects;
            layerDepth = paramLayerDepth;
        }
    }
}
