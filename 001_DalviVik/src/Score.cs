/*
 * Holds a high-score table as two parallel arrays, with a name and its score at the same index and
 * Count as their shared length. Because Score is a struct holding array references, a copy still
 * shares the same arrays, so writes through the copy are seen by the original.
 */
namespace DalviVik
{
    /// <summary>
    /// 排行榜的結構體
    /// </summary>
    public struct Score
    {
        private string[] playerName;
        private double[] score;
        private int count;
        /// <summary>
        /// 存取玩家名稱
        /// </summary>
        public string[] PlayerName
        {
            set { this.playerName = value; }
            get { return this.playerName; }
        }
        /// <summary>
        /// 存取玩家分數
        /// </summary>
        public double[] PlayerScore
        {
            set { this.score = value; }
            get { return this.score; }
        }
        /// <summary>
        /// 存取計數器
        /// </summary>
        public int Count
        {
            set { this.count = value; }
            get { return this.count; }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="paramCount">長度</param>
        public Score(int paramCount)
        {
            playerName = new string[paramCount];
            score = new double[paramCount];
            count = paramCount;

            // Every row starts with an empty name and a score of 0.
            for (int i = 0; i < this.Count; i++)
            {
                PlayerName[i] = string.Empty;
                PlayerScore[i] = 0;
            }
        }
    }
}
