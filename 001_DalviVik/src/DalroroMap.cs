/*
 * Draws a grid of tile codes as a map that can be panned and zoomed. Each cell of mapBmp is turned
 * into a string key that picks an entry from mapMatrix, and that entry draws the cell as a tile
 * picSide pixels across. Cells whose box misses the camera rectangle are skipped. position is the
 * point where cell [0,0] is drawn. ScaleMap changes picSide and moves that point so the camera
 * centre stays over the same part of the map.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace DalviVik
{
    /// <summary>
    /// 無限地圖
    /// </summary>
    public class DalroroMap
    {
        private Vector2 position;
        private int[,] mapBmp;
        /// <summary>
        /// Column count in X and row count in Y, taken from mapBmp's second and first dimensions.
        /// </summary>
        private Point mapSide;
        /// <summary>
        /// Drawn tile size in pixels; it stays (0,0) until Bounds or Scale is set.
        /// </summary>
        private Point picSide;

        public Rectangle camera;
        public Matrixs mapMatrix;

        /// <summary>
        /// 地圖圖例位置
        /// </summary>
        public Vector2 Position 
        {
            get 
            {
                // Getter and setter mirror each other about the camera centre: setting v stores
                // centre minus v, and reading gives centre minus stored, which is v again.
                return new Vector2(camera.Center.X, camera.Center.Y) - position;
            }
            set 
            {
                position = new Vector2(camera.Center.X, camera.Center.Y) - value;
            }
        }
        /// <summary>
        /// 地圖的邊界
        /// </summary>
        public Rectangle Bounds 
        {
            get 
            {
                // Left and top sit half a tile before position, and the size is tile size times
                // cell count; for example, 10 columns of 32-pixel tiles give a width of 320.
                return new Rectangle((int)(position.X - picSide.X / 2f), (int)(position.Y - picSide.Y / 2f), picSide.X * mapSide.X, picSide.Y * mapSide.Y); 
            }
            set 
            {
                // Integer division spreads the size over the cells and drops the remainder: a
                // width of 335 over 10 columns gives 33, so Bounds then reports 330.
                picSide.X = value.Width / mapSide.X;
                picSide.Y = value.Height / mapSide.Y;
            }
        }

        /// <summary>
        /// 地圖縮放
        /// </summary>
        public Vector2 Scale
        {
            get 
            {
                // Scale is the tile size over mapMatrix.side, so 64 over 32 gives 2; a zero side
                // returns zero instead of dividing.
                return (mapMatrix.side.Equals(Point.Zero)) ?
                    Vector2.Zero : new Vector2((float)picSide.X / (float)mapMatrix.side.X, (float)picSide.Y / (float)mapMatrix.side.Y);
            }
            set 
            {
                // Truncates to whole pixels, so 1.5 times 32 gives 48.
                picSide.X = (int)(value.X * mapMatrix.side.X);
                picSide.Y = (int)(value.Y * mapMatrix.side.Y);
            }
        }
        /// <summary>
        /// 地圖圖譜
        /// </summary>
        public int[,] MapBmp
        {
            get { return mapBmp; }
            set 
            {
                // Columns come from dimension 1 and rows from dimension 0, matching mapBmp[row,
                // column] in Draw.
                mapSide = new Point(value.GetLength(1), value.GetLength(0));
                mapBmp = value;
            }
        }
        /// <summary>
        /// 新指派一個地圖系統
        /// </summary>
        /// <param name="paramMapBmp">當作地圖的二維陣列</param>
        /// <param name="paramMapMatrix">地圖矩陣</param>
        /// <param name="paramCamera">遊戲畫面邊界</param>
        public DalroroMap(int[,] paramMapBmp, Matrixs paramMapMatrix, Rectangle paramCamera)
        {
            mapSide = new Point(paramMapBmp.GetLength(1), paramMapBmp.GetLength(0));
            //地圖圖譜初始化
            mapBmp = paramMapBmp;
            //地圖物件初始化
            mapMatrix = paramMapMatrix;
            // camera is set before Position because the Position setter reads camera.Center; the
            // setter then stores centre minus centre, so the field starts at (0,0).
            camera = paramCamera;
            //地圖位置
            Position = new Vector2(paramCamera.Center.X, paramCamera.Center.Y);
        }
        /// <summary>
        /// 繪製二維陣列地圖
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            for (int i = 0; i < mapSide.Y; i++)
            {
                for (int j = 0; j < mapSide.X; j++)
                {
                    mapMatrix.position = position + new Vector2(picSide.X * j, picSide.Y * i);
                    // The cell's integer becomes the string key into mapMatrix, so a value of 3
                    // selects entry "3".
                    string matrixkey = mapBmp[i, j].ToString();
                    if (camera.Intersects(new Rectangle((int)(mapMatrix.position.X - mapMatrix[matrixkey].origin.X * this.Scale.X),
                        (int)(mapMatrix.position.Y - mapMatrix[matrixkey].origin.Y * this.Scale.Y), picSide.X, picSide.Y)))
                        mapMatrix[matrixkey].Draw(mapMatrix.texture, picSide, gameTime, spriteBatch, mapMatrix.position, mapMatrix[matrixkey].color);
                }
            }
        }
        /// <summary>
        /// 縮放地圖
        /// </summary>
        /// <param name="paramScale"></param>
        public void ScaleMap(Vector2 paramScale)
        {
            // The offset must move before Scale changes, because Offset needs the old scale. The
            // camera centre stays fixed.
            position += Offset(position, new Vector2(camera.Center.X, camera.Center.Y), this.Scale, paramScale);
            Scale = paramScale;
        }
        /// <summary>
        /// 地圖縮放的關鍵算法
        /// </summary>
        /// <param name="paramVertex"></param>
        /// <param name="paranCanter"></param>
        /// <param name="paramTheOriginalProportion"></param>
        /// <param name="paramProportion"></param>
        /// <returns></returns>
        public static Vector2 Offset(Vector2 paramVertex, Vector2 paranCanter, Vector2 paramTheOriginalProportion, Vector2 paramProportion)
        {
            // altogether is the ratio of new scale to old scale on each axis. Adding the result
            // moves the vertex so that its distance from the centre grows by that ratio: vertex
            // (100,100), centre (200,200) and a scale change from 1 to 2 give ratio 2 and offset
            // (-100,-100), so the vertex lands at (0,0).
            Vector2 altogether = paramProportion / paramTheOriginalProportion;
            return (paramVertex - paranCanter) * (altogether - Vector2.One);
        }
    }
}
