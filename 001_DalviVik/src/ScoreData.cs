/*
 * Keeps a ranked high-score table in a file in isolated storage. Each row is written as a name
 * line followed by a score line in invariant-culture text, highest score first. IsHighScore
 * creates an empty table file when none exists and finds the first row a new score beats. AddSorce
 * rewrites the file with a new row inserted at a given index, and DescendingSort reads the rows
 * and writes them back in descending order. SaveHighscore and LoadHighscore move a whole Score to
 * and from the file. Each method opens and closes the file itself, so the file is the only state
 * they share.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using System.Globalization;

namespace DalviVik
{
    /// <summary>
    /// 處理遊戲分數相關資料
    /// </summary>
    public class ScoreData
    {
        /// <summary>
        /// 增加分數記錄
        /// </summary>
        /// <param name="paramPlayName">玩家名稱</param>
        /// <param name="paramScore">填入資料的分數</param>
        /// <param name="paramAddIndex">填入分數的排位</param>
        /// <param name="paramCount">排行榜有幾筆資料</param>
        /// <param name="paramFileName">檔案名稱</param>
        /// <returns>回應處理結果</returns>
        public static bool AddSorce(
            string paramPlayName, 
            double paramScore, 
            int paramAddIndex, 
            int paramCount, 
            string paramFileName)
        {
            bool isNoError = true;                                                              //無異常狀態
            // core starts as paramCount empty rows with score 0, and each row it holds is written
            // back below.
            Score core = new Score(paramCount);                                                 //填入原本的指標資料
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())  //取得獨立存貯體
            {
                if (storage.FileExists(paramFileName))                                          //用來判斷檔案是否存在於系統中
                {
                    using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(    //用於取得資源儲存區塊
                        paramFileName, FileMode.Open, storage))
                    {
                        using (StreamReader reader = new StreamReader(stream))                  //串流讀取器
                        {
                            try
                            {
                                int i = 0;                                                      //設定分數指標
                                // Copies the rows above the insertion point. If the file ends
                                // early, i stops at the number of rows read, so the new row goes
                                // just after them instead of at paramAddIndex.
                                while (!reader.EndOfStream && i < paramAddIndex)                //如果沒有到行尾且指標小於插入的分數指標
                                {
                                    core.PlayerName[i] = reader.ReadLine();                     //依序填入名稱
                                    core.PlayerScore[i] = Convert.ToDouble(reader.ReadLine(),   //依序填入分數
                                        CultureInfo.InvariantCulture);
                                    i++;
                                }
                                // The new row lands at index i. For example, with a count of 5, a
                                // file of A 100, B 80, C 60, D 40, E 20 and a new X 70 at index 2,
                                // the table becomes A, B, X, C, D.
                                core.PlayerName[i] = paramPlayName;                             //將資料填入已申請區塊
                                core.PlayerScore[i] = paramScore;                               //將資料填入已申請區塊
                                for (i++; i < paramCount; i++)                                  //已申請區塊的移位
                                {
                                    core.PlayerName[i] = reader.ReadLine();                     //依序填入名稱
                                    core.PlayerScore[i] = Convert.ToDouble(reader.ReadLine(),   //依序填入分數
                                        CultureInfo.InvariantCulture);
                                }
                            }
                            catch (FormatException)
                            {
                                // A score line that does not parse stops the copy; the file is
                                // still rewritten below with the rows filled so far, and false is
                                // returned.
                                isNoError = false;                                              //發現異常
                            }
                            finally
                            {
                                if (reader != null)                                             //清除串流緩衝區的資料流
                                    reader.Close();
                            }
                        }
                    }//釋放stream
                }
                else
                {
                    // With no file yet the new score is the table's first row, as in an empty file.
                    core.PlayerName[0] = paramPlayName;                                         //將資料填入第一筆
                    // The other rows keep the empty names and zero scores set by the constructor.
                    core.PlayerScore[0] = paramScore;
                }
                // FileMode.Create truncates the file, so afterwards it holds exactly the
                // paramCount rows of core.
                using (IsolatedStorageFileStream stream =                                           //用於取得資源儲存區塊
                    new IsolatedStorageFileStream(paramFileName, FileMode.Create, storage))
                {
                    using (StreamWriter writer = new StreamWriter(stream))                          //串流寫入器
                    {
                        for (int i = 0; i < paramCount; i++)                                        //寫入所有玩家資料
                        {
                            writer.WriteLine(core.PlayerName[i]);                                   //依序將名稱寫入
                            writer.WriteLine(                                                       //依序將分數寫入
                                core.PlayerScore[i].ToString(CultureInfo.InvariantCulture));

                        }
                        writer.Flush();                                                             //輸出所有的char到底部IO裝置
                        writer.Close();                                                             //關閉串流寫入器並釋放記憶體
                    }
                }//釋放stream
            }

            return isNoError;                                                                       //回應處理結果
        }
        /// <summary>
        /// 判斷分數是否有上排行榜
        /// </summary>
        /// <param name="paramScore">填入資料的分數</param>
        /// <param name="paramCount">排行榜有幾筆資料</param>
        /// <param name="paramFileName">檔案名稱</param>
        /// <returns>回應處理結果</returns>
        public static int IsHighScore(
            double paramScore, 
            int paramCount, 
            string paramFileName)
        {
            // Result codes: an index of 0 or more is the row where the score would rank, -1 means
            // it beats no row read, -2 means no row was read, and -3 means a score line failed to
            // parse.
            int result=-2;                                                                           //指派一個不等於-1的數字
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication()) //獲取存儲空間IsolatedStorageFile的一個實例
            {
                // For a missing file, a table of paramCount empty rows scoring 0 is saved first,
                // so any positive score then returns 0.
                if (!storage.FileExists(paramFileName))                                     //檔案不存在時建立空白排行榜
                    SaveHighscore(new Score(paramCount), paramFileName);
                using (IsolatedStorageFileStream stream =                                   //用於取得資源儲存區塊
                    new IsolatedStorageFileStream(paramFileName, FileMode.Open, storage))
                {
                    using (StreamReader reader = new StreamReader(stream))                  //串流讀取器
                    {
                        try
                        {
                            // The loop runs only while result is negative, so it stops at the
                            // first row the score beats. For a table of 100, 80, 60 and a score of
                            // 70, rows 0 and 1 give -1 and row 2 gives 2. The comparison is
                            // strict, so a score that ties a row does not beat it.
                            for (int i = 0; result < 0 && !reader.EndOfStream && i < paramCount; i++)   //判斷有沒有發現分數或已到行尾
                            {
                                reader.ReadLine();                                                              //跳過玩家名稱
                                // The name line is skipped; only the score decides the rank.
                                double score = Convert.ToDouble(reader.ReadLine(), CultureInfo.InvariantCulture);//獲取玩家分數
                                result = (paramScore > score) ? i : -1;                                         //判斷分數是否有上排行榜
                            }
                        }
                        catch (FormatException)
                        {
                            result = -3;                                                    //IsolatedStorage 檔案內容可能發生異常
                        }
                        finally
                        {
                            if (reader != null)                                             //清除串流緩衝區的資料流
                                reader.Close();
                        }
                    }
                }//釋放stream
            }
            return result;                                                                  //回應處理結果
        }
        /// <summary>
        /// 降冪排序
        /// </summary>
        /// <param name="paramCount">排行榜有幾筆資料</param>
        /// <param name="paramFileName">檔案名稱</param>
        /// <returns>回應處理結果</returns>
        public static bool DescendingSort(
            int paramCount, 
            string paramFileName)
        {
            bool isNoError = true;                                                              //無異常狀態
            Score core = new Score(paramCount);                                                 //填入原本的指標資料
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())  //獲取存儲空間IsolatedStorageFile的一個實例
            {
                if (storage.FileExists(paramFileName))                                          //用來判斷檔案是否存在於系統
                {
                    using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(    //用於取得資源儲存區塊
                        paramFileName, FileMode.Open, storage))
                    {
                        using (StreamReader reader = new StreamReader(stream))                  //串流讀取器
                        {
                            try
                            {
                                // This is an insertion sort on reading; equal scores keep file
                                // order because the search stops at the first score below the new
                                // one.
                                for (int i = 0; !reader.EndOfStream && i < paramCount; i++)
                                {
                                    string playerName = reader.ReadLine();                      //獲取玩家名稱
                                    double playerScore = Convert.ToDouble(reader.ReadLine(),    //獲取玩家分數
                                        CultureInfo.InvariantCulture);
                                    int k=0;
                                    // Finds the first slot whose score is lower than the new score.
                                    for (; k < i && core.PlayerScore[k] >= playerScore; k++) ;   //找到要移位的索引索引的地點

                                    // Moves slots k to i-1 down by one to free slot k. For
                                    // example, reading 50, 90, 70: after 50 the table is [50]; 90
                                    // gets k = 0 and gives [90, 50]; 70 gets k = 1 and gives [90,
                                    // 70, 50].
                                    for (int j=i;j>k;j--)                                       //從已知要插入的地點往後移
                                    {                                                           //將前面的結果往後移
                                        core.PlayerName[j] = core.PlayerName[j-1];                          //填入移位名稱
                                        core.PlayerScore[j] = core.PlayerScore[j-1];                        //填入移位得分
                                    }
                                    core.PlayerName[k] = playerName;                            //將玩家名稱填入可插入位置
                                    core.PlayerScore[k] = playerScore;                          //將玩家得分填入可插入位置
                                }
                            }
                            catch (FormatException)
                            {
                                isNoError = false;                                  //IsolatedStorage 檔案內容可能發生異常
                            }
                            finally
                            {
                                if (reader != null)                                 //清除串流緩衝區的資料流
                                    reader.Close();
                            }
                        }
                    }//釋放stream
                }
                else
                {
                    // A missing file counts as an error, but the write below still runs.
                    isNoError = false;                                              //檔案不存在時回應異常狀態
                }
                using (IsolatedStorageFileStream stream =                           //用於取得資源儲存區塊
                    new IsolatedStorageFileStream(paramFileName, FileMode.Create, storage))
                {
                    using (StreamWriter writer = new StreamWriter(stream))          //串流寫入器
                    {
                        // When isNoError is false the loop writes no rows, so the file opened with
                        // FileMode.Create is left empty. Otherwise exactly paramCount rows are
                        // written, and slots not read from the file go out as an empty name and 0.
                        for (int i = 0; isNoError && i < paramCount; i++)           //無異常時寫入所有玩家資料
                        {
                            writer.WriteLine(core.PlayerName[i]);                   //依序將名稱寫入
                            writer.WriteLine(                                       //依序將分數寫入
                                core.PlayerScore[i].ToString(CultureInfo.InvariantCulture));

                        }
                        writer.Flush();                                             //輸出所有的char到底部IO裝置
                        writer.Close();                                             //關閉串流寫入器並釋放記憶體
                    }
                }//釋放stream
            }
            return isNoError;                                                       //回應處理結果
        }
        /// <summary>
        /// 儲存一個新的分數結構體
        /// </summary>
        /// <param name="paramScore">新的分數結構體</param>
        /// <param name="paramFileName">檔案名稱</param>
        public static void SaveHighscore(Score paramScore, string paramFileName)
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (IsolatedStorageFileStream stream =                                               //用於取得資源儲存區塊
                    new IsolatedStorageFileStream(paramFileName, FileMode.Create, storage))
                {
                    using (StreamWriter writer = new StreamWriter(stream))                              //串流寫入器
                    {
                        // Writes Count rows, replacing any earlier file because FileMode.Create
                        // truncates it.
                        for (int i = 0; i < paramScore.Count; i++)
                        {
                            writer.WriteLine(paramScore.PlayerName[i]);                                     //依序將名稱寫入
                            writer.WriteLine(
                                 paramScore.PlayerScore[i].ToString(CultureInfo.InvariantCulture));         //依序將分數寫入

                        }
                        writer.Flush();                                                                     //輸出所有的char到底部IO裝置
                        writer.Close();                                                                     //關閉串流寫入器並釋放記憶體
                    }
                }//釋放stream
            }
        }
        /// <summary>
        /// 讀取排行榜
        /// </summary>
        /// <param name="paramScore">排行榜的結構體</param>
        /// <param name="paramFileName">檔案名稱</param>
        public static void LoadHighscore(ref Score paramScore, string paramFileName)
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())          //取得隔離存貯檔
            {
                // A missing file leaves paramScore unchanged.
                if (storage.FileExists(paramFileName))                                                      //用來判斷檔案是否存在於系統
                {
                    using (IsolatedStorageFileStream stream =                                               //用於取得資源儲存區塊
                        new IsolatedStorageFileStream(paramFileName, FileMode.Open, storage))
                    {
                        using (StreamReader reader = new StreamReader(stream))                              //串流讀取器
                        {
                            try
                            {
                                // Reads at most Count rows; rows past the end of the file keep
                                // their previous contents.
                                for (int i = 0; !reader.EndOfStream && i < paramScore.Count; i++)
                                {
                                    // The name is stored before its score is parsed. A bad score
                                    // line therefore leaves that row with the new name and its old
                                    // score, the FormatException is swallowed, and later rows are
                                    // not read.
                                    paramScore.PlayerName[i] = reader.ReadLine();                               //依序填入名稱
                                    paramScore.PlayerScore[i] = Convert.ToDouble(reader.ReadLine(),             //依序填入分數
                                        CultureInfo.InvariantCulture);

                                }
                            }
                            catch (FormatException)
                            {
                                
                            }
                            finally
                            {
                                if (reader != null)                                                             //清除串流緩衝區的資料流
                                    reader.Close();
                            }
                        }
                    }//釋放stream
                }
            }
        }
    }
}
