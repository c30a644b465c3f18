/*
 * Holds numeric settings in one static table from string to double and moves them to and from a
 * file in isolated storage. The file stores each setting as two lines, the key and then its value
 * as invariant-culture text, so InitSave and InitLoad share one layout whatever the device
 * culture. InitLoad merges into the table through AddValue, so keys already present keep their
 * values, while SetValue overwrites. Calling Clrscr before InitLoad makes the file's values the
 * only ones in the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.IO.IsolatedStorage;

namespace DalviVik
{
    /// <summary>
    /// 初始化遊戲資料
    /// </summary>
    public class IniData
    {
        private static Dictionary<string, double> Config;
        /// <summary>
        /// 初始化靜態
        /// </summary>
        static IniData()
        {
            Config = new Dictionary<string, double>();
        }
        /// <summary>
        /// 清除該類別中的所有資料
        /// </summary>
        public static void Clrscr()
        {
            Config.Clear();
        }
        /// <summary>
        /// 提取儲存資料
        /// </summary>
        /// <param name="paramFileName">指定隔離存貯檔</param>
        /// <returns>回應處理結果</returns>
        public static bool InitLoad(string paramFileName)
        {
            bool isNoError;
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // A missing file returns false and leaves the table unchanged.
                isNoError = storage.FileExists(paramFileName);                                  //用來判斷檔案是否存在於系統
                if (isNoError)                                                                  //發現存在指定的儲存檔時則進行處理
                {
                    using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(    //用於取得資源儲存區塊
                        paramFileName, FileMode.Open, storage))
                    {
                        using (StreamReader reader = new StreamReader(stream))                  //串流讀取器
                        {
                            try 
                            {
                                while (!reader.EndOfStream)                                     //如果沒有到行尾就繼續讀取
                                {
                                    string key = reader.ReadLine();                             //讀取鍵值
                                    // A value that does not parse, such as "abc", throws
                                    // FormatException; pairs read before it stay in the table and
                                    // the method returns false. A key repeated in the file keeps
                                    // its first value.
                                    AddValue(key, Convert.ToDouble(reader.ReadLine(), CultureInfo.InvariantCulture));       //讀取數值
                                }
                            }
                            catch (FormatException)
                            {
                                isNoError = false;                                              //處理檔案格式異常錯誤
                            }
                            finally 
                            {
                                if (reader != null)                                             //清除串流緩衝區的資料流
                                    reader.Close();
                            }
                        }
                    }
                }
            }
            return isNoError;                                                                   //回應處理結果
        }
        /// <summary>
        /// 儲存資料到指定的檔案中
        /// </summary>
        /// <param name="paramFileName">指定隔離存貯檔</param>
        public static void InitSave(string paramFileName)
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // FileMode.Create truncates any existing file, so afterwards the file holds
                // exactly the table's current pairs.
                using (IsolatedStorageFileStream stream =                                           //用於取得資源儲存區塊
                    new IsolatedStorageFileStream(paramFileName, FileMode.Create, storage))
                {
                    using (StreamWriter write =new StreamWriter(stream))                            //串流輸出
                    {
                        // Keys are copied to an array so each one can be written with its value
                        // looked up by index; they come out in the dictionary's enumeration order.
                        string[] keys = Config.Keys.ToArray();                                      //初始化key容器
                        for (int i=0;i < Config.Keys.Count; i++)                                    //從頭擷取所有key值
                        {
                            write.WriteLine(keys[i]);                                               //串流輸出鍵值
                            write.WriteLine(Config[keys[i]].ToString(CultureInfo.InvariantCulture));//串流輸出指定鍵值數值
                        }
                        write.Flush();                                                              //輸出所有的char到底部IO裝置
                        write.Close();                                                              //關閉串流輸出並釋放記憶體
                    }
                }
            }
        }
        /// <summary>
        /// 獲取指定的鍵值
        /// </summary>
        /// <param name="paramConfigName">指定key</param>
        /// <param name="paramConfigValue">data</param>
        /// <returns>回應處理結果</returns>
        public static bool GetValue(string paramConfigName, ref double paramConfigValue)
        {
            // On a missing key TryGetValue sets the ref variable to 0 and returns false, so the
            // caller's earlier value is replaced.
            return Config.TryGetValue(paramConfigName, out paramConfigValue);
        }
        /// <summary>
        ///  獲取指定的鍵值
        /// </summary>
        /// <param name="paramConfigName">指定key</param>
        /// <returns>data</returns>
        public static double GetValue(string paramConfigName)
        {
            // Returns 0 both for a missing key and for a stored 0; the ref overload tells the two
            // apart.
            double result=0;
            if (Config.ContainsKey(paramConfigName))
                result = Config[paramConfigName];
            return result;
        }
        /// <summary>
        /// 設置指定鍵值的資料
        /// </summary>
        /// <param name="paramConfigName">指定key</param>
        /// <param name="paramConfigValue">data</param>
        /// <returns>回應處理結果</returns>
        public static bool SetValue(string paramConfigName, double paramConfigValue)
        {
            // Returns true when an existing value was replaced and false when the key was new,
            // which is the reverse of AddValue's meaning.
            bool result = Config.ContainsKey(paramConfigName);          //判斷明值是否存在指定的字串集內
            if (result)                                                 //已存在
                Config[paramConfigName] = paramConfigValue;             //變更鍵值的數值
            else                                                        //不存在
                Config.Add(paramConfigName, paramConfigValue);          //加入新的鍵值
            return result;
        }
        /// <summary>
        /// 新增指定鍵值的資料
        /// </summary>
        /// <param name="paramConfigName">指定key</param>
        /// <param name="paramConfigValue">data</param>
        /// <returns>回應處理結果</returns>
        public static bool AddValue(string paramConfigName, double paramConfigValue)
        {
            // Returns true only when the key was new; an existing key keeps its old value.
            bool result = !Config.ContainsKey(paramConfigName);         //判斷明值是否存在指定的字串集內
            if (result)                                                 //不存在
                Config.Add(paramConfigName, paramConfigValue);          //加入新的鍵值
            return result;
        }
    }
}
