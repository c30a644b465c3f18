/*
 * Slices a texture into a grid of equal frames and keeps each one as a DalroroMatrix in a
 * dictionary keyed by its index as a string, so frames can be fetched by number or by name. The
 * grid constructors fill cells row by row, left to right, giving keys "0", "1" and so on. They
 * stop when paramKindLength frames have been made or paramMaxRow rows are used up. The shared
 * texture, position and side are stored alongside, and the overloads that take a position and side
 * also pass them to every frame. Add and the two indexers let callers insert, read and replace
 * entries afterwards.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace DalviVik
{
    /// <summary>
    /// 管理矩陣物件
    /// </summary>
    public class Matrixs
    {
        #region 記錄資料
        /// <summary>
        /// 放矩陣的資料
        /// </summary>
        private Dictionary<string, DalroroMatrix> matrix;
        /// <summary>
        /// 管理矩陣的圖片
        /// </summary>
        public Texture2D texture;
        /// <summary>
        /// 管理矩陣的位置
        /// </summary>
        public Vector2 position;
        /// <summary>
        /// 矩陣的大小
        /// </summary>
        public Point side;
        /// <summary>
        /// 矩陣數量
        /// </summary>
        public int kindLength;
        #endregion

        #region Matrixs初始化
        /// <summary>
        /// 見綁定做個類的時候
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        public Matrixs(Texture2D paramTexture)
        {
            // The dictionary starts empty and the position at zero, while kindLength and side keep
            // their defaults of 0. Frames then come only from Add or the indexer setters.
            texture = paramTexture;
            matrix = new Dictionary<string, DalroroMatrix>();
            position = Vector2.Zero;
        }
        /// <summary>
        /// 創造只有一行的矩陣
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="paramLayerDepth">作圖的厚度。</param>
        /// <param name="paramKindLength">矩陣的長度</param>
        /// <param name="paramMaxCol">最大的列</param>
        /// <param name="paramMaxRow">最大的行</param>
        /// <param name="paramWidth">每個矩陣的寬</param>
        /// <param name="paramHeight">每個矩陣的高</param>
        public Matrixs(Texture2D paramTexture, float paramLayerDepth, int paramKindLength, int paramMaxCol, int paramMaxRow, int paramWidth, int paramHeight)
        {
            // kindLength records the requested count even when paramMaxCol * paramMaxRow cells
            // hold fewer frames; in that case the dictionary ends up with fewer entries than
            // kindLength.
            kindLength = paramKindLength;
            texture = paramTexture;
            matrix = new Dictionary<string, DalroroMatrix>();
            position = Vector2.Zero;
            side = new Point(paramWidth, paramHeight);
            // x counts the frames made across all rows and is shared with the inner loop, y counts
            // rows and z counts columns. Both loops stop as soon as x reaches paramKindLength, so
            // the last row may be only partly filled. Example: kindLength 5, maxCol 3, maxRow 2
            // and 32x32 cells give keys 0 to 2 at Y = 0 (X at 0, 32 and 64) and keys 3 and 4 at Y
            // = 32.
            for (int x = 0, y = 0; x < paramKindLength && y < paramMaxRow; y++)
            {
                for (int z = 0; x < paramKindLength && z < paramMaxCol; z++)
                {
                    // Each cell's source rectangle is its column and row multiplied by the cell
                    // size, measured from the texture's top-left corner.
                    Rectangle gk = new Rectangle(z * paramWidth, y * paramHeight, paramWidth, paramHeight);
                    // Dictionary.Add throws on a repeated key, but x only rises, so each key added
                    // here is new.
                    matrix.Add(x.ToString(), new DalroroMatrix(gk, paramLayerDepth, Color.White));
                    x++;
                }
            }
        }
        /// <summary>
        /// 創造只有一行的矩陣
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="paramLayerDepth">作圖的厚度。</param>
        /// <param name="paramKindLength">矩陣的長度</param>
        /// <param name="paramMaxCol">最大的列</param>
        /// <param name="paramMaxRow">最大的行</param>
        /// <param name="paramWidth">每個矩陣的寬</param>
        /// <param name="paramHeight">每個矩陣的高</param>
        /// <param name="paramOrigin">支持這些矩陣的原因影象地點之一，來衡量他們。</param>
        public Matrixs(Texture2D paramTexture, float paramLayerDepth, int paramKindLength, int paramMaxCol, int paramMaxRow, int paramWidth, int paramHeight, Vector2 paramOrigin)
        {
            kindLength = paramKindLength;
            texture = paramTexture;
            matrix = new Dictionary<string, DalroroMatrix>();
            position = Vector2.Zero;
            side = new Point(paramWidth, paramHeight);
            for (int x = 0, y = 0; x < paramKindLength && y < paramMaxRow; y++)
            {
                for (int z = 0; x < paramKindLength && z < paramMaxCol; z++)
                {
                    Rectangle gk = new Rectangle(z * paramWidth, y * paramHeight, paramWidth, paramHeight);
                    matrix.Add(x.ToString(), new DalroroMatrix(gk, paramLayerDepth, Color.White));
                    // The origin is applied after construction, replacing the centred origin that
                    // DalroroMatrix sets by default.
                    matrix[x.ToString()].origin = paramOrigin;
                    x++;
                }
            }
        }
        /// <summary>
        /// 做一個類的時候
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="paramLayerDepth">作圖的厚度。</param>
        /// <param name="paramKindLength">矩陣的長度</param>
        /// <param name="paramMaxCol">最大的列</param>
        /// <param name="paramMaxRow">最大的行</param>
        /// <param name="paramWidth">每個矩陣的寬</param>
        /// <param name="paramHeight">每個矩陣的高</param>
        /// <param name="paramPosition">表示位置的變數</param>
        /// <param name="paramSide">創造其大小。</param>
        public Matrixs(Texture2D paramTexture, float paramLayerDepth, int paramKindLength, int paramMaxCol, int paramMaxRow, int paramWidth, int paramHeight, Vector2 paramPosition, Point paramSide)
        {
            kindLength = paramKindLength;
            texture = paramTexture;
            matrix = new Dictionary<string, DalroroMatrix>();
            // Every frame gets the same position and side, so all frames draw at one place and
            // size and can be shown one at a time.
            position = paramPosition;
            side = paramSide;
            for (int x = 0, y = 0; x < paramKindLength && y < paramMaxRow; y++)
            {
                for (int z = 0; x < paramKindLength && z < paramMaxCol; z++)
                {
                    Rectangle gk = new Rectangle(z * paramWidth, y * paramHeight, paramWidth, paramHeight);
                    // This DalroroMatrix overload sets Side, which turns paramSide into a
                    // per-frame scale from the cell size. Example: a 32x32 cell with side 64x48
                    // gets a scale of (2, 1.5).
                    matrix.Add(x.ToString(), new DalroroMatrix(gk, paramLayerDepth, paramPosition, paramSide, Color.White));
                    x++;
                }
            }
        }
        /// <summary>
        /// 做一個類的時候
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="paramLayerDepth">作圖的厚度。</param>
        /// <param name="paramKindLength">矩陣的長度</param>
        /// <param name="paramMaxCol">最大的列</param>
        /// <param name="paramMaxRow">最大的行</param>
        /// <param name="paramWidth">每個矩陣的寬</param>
        /// <param name="paramHeight">每個矩陣的高</param>
        /// <param name="paramPosition">表示位置的變數</param>
        /// <param name="paramSide">創造其大小。</param>
        /// <param name="paramOrigin">支持這些矩陣的原因影象地點之一，來衡量他們。</param>
        public Matrixs(Texture2D paramTexture, float paramLayerDepth, int paramKindLength, int paramMaxCol, int paramMaxRow, int paramWidth, int paramHeight, Vector2 paramPosition, Point paramSide, Vector2 paramOrigin)
        {
            kindLength = paramKindLength;
            texture = paramTexture;
            matrix = new Dictionary<string, DalroroMatrix>();
            position = paramPosition;
            side = paramSide;
            for (int x = 0, y = 0; x < paramKindLength && y < paramMaxRow; y++)
            {
                for (int z = 0; x < paramKindLength && z < paramMaxCol; z++)
                {
                    Rectangle gk = new Rectangle(z * paramWidth, y * paramHeight, paramWidth, paramHeight);
                    matrix.Add(x.ToString(), new DalroroMatrix(gk, paramLayerDepth, paramPosition, paramSide, Color.White));
                    // This replaces the centred origin set by the constructor. Position stays as
                    // given, so each frame's Bounds shifts to match the new origin.
                    matrix[x.ToString()].origin = paramOrigin;
                    x++;
                }
            }
        }
        /// <summary>
        /// 做一個類的時候
        /// </summary>
        /// <param name="paramTexture">需要呼叫的圖片</param>
        /// <param name="paramLayerDepth">作圖的厚度。</param>
        /// <param name="paramKindLength">矩陣的長度</param>
        /// <param name="paramMaxCol">最大的列</param>
        /// <param name="paramMaxRow">最大的行</param>
        /// <param name="paramWidth">每個矩陣的寬</param>
        /// <param name="paramHeight">每個矩陣的高</param>
        /// <param name="paramPosition">表示位置的變數</param>
        /// <param name="paramSide">創造其大小。</param>
        /// <param name="paramOrigin">支持這些矩陣的原因影象地點之一，來衡量他們。</param>
        /// <param name="paramBeginPoint">開始偏移量。</param>
        public Matrixs(Texture2D paramTexture, float paramLayerDepth, int paramKindLength, int paramMaxCol, int paramMaxRow, int paramWidth, int paramHeight, Vector2 paramPosition, Point paramSide, Vector2 paramOrigin, Point paramBeginPoint)
        {
            kindLength = paramKindLength;
            texture = paramTexture;
            matrix = new Dictionary<string, DalroroMatrix>();
            position = paramPosition;
            side = paramSide;
            for (int x = 0, y = 0; x < paramKindLength && y < paramMaxRow; y++)
            {
                for (int z = 0; x < paramKindLength && z < paramMaxCol; z++)
                {
                    // paramBeginPoint offsets the whole grid, so frames can be read from a block
                    // that starts anywhere in the texture. Example: begin point (8, 16) with 32x32
                    // cells puts key 1 at (40, 16).
                    Rectangle gk = new Rectangle(paramBeginPoint.X+z * paramWidth, paramBeginPoint.Y+y * paramHeight, paramWidth, paramHeight);
                    matrix.Add(x.ToString(), new DalroroMatrix(gk, paramLayerDepth, paramPosition, paramSide, Color.White));
                    matrix[x.ToString()].origin = paramOrigin;
                    x++;
                }
            }
        }
        #endregion

        #region 矩陣整理
        /// <summary>
        /// 增加矩陣
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Add(string key, DalroroMatrix value)
        {
            // This throws ArgumentException if the key already exists, including the numeric keys
            // made by the grid constructors; the indexer setter replaces an entry instead.
            matrix.Add(key, value);
        }
        /// <summary>
        /// 取得和建立字串編號，將矩陣導入字串儲存體
        /// </summary>
        /// <param name="index">字串</param>
        /// <returns></returns>
        public DalroroMatrix this[string index]
        {
            // Reading a missing key throws KeyNotFoundException. Assigning adds the key if it is
            // absent or replaces the stored frame.
            get { return matrix[index]; }
            set { matrix[index] = value; }
        }
        /// <summary>
        /// 取得和建立編號，將矩陣導入字串儲存體
        /// </summary>
        /// <param name="index">數字</param>
        /// <returns></returns>
        public DalroroMatrix this[int index]
        {
            // A number is turned into its string form, so this[3] and this["3"] reach the same
            // frame made by the grid constructors.
            get { return matrix[index.ToString()]; }
            set { matrix[index.ToString()] = value; }
        }
        #endregion
    }
}
