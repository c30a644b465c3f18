/*
 * Keeps a static, fixed-capacity history of GameState values that works as a stack. Assigning
 * ProceduresState pushes a state and reading it returns the latest one, while Back, Goto and
 * Clrscr pop, replace the top or empty the history. Index is the count of live entries, and the
 * static constructor sizes the array to 10 before first use.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace DalviVik
{
    /// <summary>
    /// 共通服務
    /// </summary>
    public class Procedures
    {
        /// <summary>
        /// 程序進度的上限
        /// </summary>
        static int maxCount;

        /// <summary>
        /// 紀錄程序
        /// </summary>
        static GameState[] proceduresState;

        /// <summary>
        /// 字串諸君
        /// </summary>
        private static int Index { get; set; }

        /// <summary>
        /// 程序進度的上限
        /// </summary>
        public static int MaxCount { get { return maxCount; } }

        /// <summary>
        /// 當前執行的程序程序(返回-1:當前已經跳出記憶清單)
        /// </summary>
        public static GameState ProceduresState
        {
            set
            {
                // GameState.Back pops by lowering Index. Any other value is pushed only while room
                // remains, so once Index reaches MaxCount further pushes are dropped, and
                // GameState.NULL is never stored.
                if (value == GameState.Back)
                {
                    Index--;
                }
                else if (value != GameState.NULL && Index >= 0 && Index < MaxCount)
                {
                    proceduresState[Index] = value;
                    Index++;
                }
            }
            get
            {
                // Returns the top entry, or GameState.NULL whenever Index is outside 1 to
                // MaxCount, which includes an empty history.
                return 0 < Index && Index <= MaxCount ? proceduresState[Index - 1] : GameState.NULL;
            }
        }

        static Procedures()
        {
            Reset(10);
        }

        /// <summary>
        /// 清除再來
        /// </summary>
        public static void Reset()
        {
            Index = 0;
            proceduresState = new GameState[MaxCount];
        }

        /// <summary>
        /// 清除再來
        /// </summary>
        /// <param name="paramMaxCount">程序字串長度</param>
        public static void Reset(int paramMaxCount)
        {
            // maxCount must be set before calling Reset(), because that call sizes the new array
            // from MaxCount.
            maxCount = paramMaxCount;
            Reset();
        }

        /// <summary>
        /// 回到過去的方法(JavaScript history.go(-1))
        /// </summary>
        public static void Back()
        {
            // Entries above Index stay in the array but can no longer be reached, and the next
            // push overwrites them.
            Index = Index > 0 ? Index - 1 : 0;
        }

        /// <summary>
        /// 前往方法
        /// </summary>
        /// <param name="paramGameState">目標狀態</param>
        public static void Goto(GameState paramGameState)
        {
            // Replaces the top entry without changing Index; when the history is empty it does
            // nothing.
            if (0 < Index && Index <= MaxCount)
            {
                proceduresState[Index - 1] = paramGameState;
            }
        }

        /// <summary>
        /// 對應Delphi Clrscr，清除狀態記錄，並且設置下個狀態
        /// </summary>
        public static void Clrscr()
        {
            Index = 0;
        }

        /// <summary>
        /// 對應Delphi Clrscr，清除狀態記錄，並且設置下個狀態
        /// </summary>
        /// <param name="paramGameState">遊戲狀態</param>
        public static void Clrscr(GameState paramGameState)
        {
            Clrscr();
            // The state is pushed onto the emptied history, so it becomes the only entry; passing
            // NULL leaves the history empty.
            ProceduresState = paramGameState;
        }
    }
}
