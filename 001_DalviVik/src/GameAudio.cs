/*
 * Keeps two static tables that map names to sound effect instances, one for music and one for
 * sounds, shared by the whole program. The two tables follow the same pattern. Add registers
 * several names at once by calling Set for each pair, and Set replaces an existing entry or
 * inserts a new one. Get returns null for an unknown name, and Delete reports whether it removed
 * anything. Clrscr empties both tables. The same name can be used in both tables without any
 * clash.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace DalviVik
{
    /// <summary>
    /// 遊戲音樂類別
    /// </summary>
    public class GameAudio
    {
        private static Dictionary<string, SoundEffectInstance> soundEffect;
        private static Dictionary<string, SoundEffectInstance> musicEffect;

        /// <summary>
        /// 遊戲音樂類別
        /// </summary>
        static GameAudio()
        {
            // Both tables are created once before any static member is used, so every method can
            // rely on them existing.
            soundEffect = new Dictionary<string, SoundEffectInstance>();
            musicEffect = new Dictionary<string, SoundEffectInstance>();
        }

        /// <summary>
        /// 新增一個音樂效果
        /// </summary>
        /// <param name="paramNames">音效的名稱</param>
        /// <param name="paramMusicEffect"></param>
        /// <returns>無異常狀態則回傳真值</returns>
        public static bool AddMusicEffect(string[] paramNames, params SoundEffectInstance[] paramMusicEffect)
        {
            // Names and instances pair by index. If the counts differ, nothing is stored and false
            // is returned. A name repeated in the array keeps its last instance, because Set
            // overwrites: names {"a","a"} with instances x and y leave "a" mapped to y.
            bool bol = paramNames.Length == paramMusicEffect.Length;

            for (int i = 0; bol && i < paramNames.Length; i++)
            {
                SetMusicEffect(paramNames[i], paramMusicEffect[i]);
            }

            return bol;
        }

        /// <summary>
        /// 取得指定鍵值的音樂物件
        /// </summary>
        /// <param name="paramName">指定的鍵值</param>
        /// <returns>發現鍵值則回傳音樂物件</returns>
        public static SoundEffectInstance GetMusicEffect(string paramName)
        {
            // A missing name gives null instead of throwing, so the caller checks for null before
            // using the result.
            SoundEffectInstance result = (musicEffect.ContainsKey(paramName)) ? 
                                            musicEffect[paramName] : null;

            return result;
        }
        
        /// <summary>
        /// 替換指定鍵值的音樂物件
        /// </summary>
        /// <param name="paramName">指定的鍵值</param>
        /// <param name="paramMusicEffect">音樂物件</param>
        public static void SetMusicEffect(string paramName, SoundEffectInstance paramMusicEffect)
        {
            // An existing name is overwritten and a new one is added; a null name throws from the
            // dictionary.
            if (musicEffect.ContainsKey(paramName))
                musicEffect[paramName] = paramMusicEffect;
            else
                musicEffect.Add(paramName, paramMusicEffect);
        }

        /// <summary>
        /// 刪除指定的鍵值
        /// </summary>
        /// <param name="paramName">指定的鍵值</param>
        /// <returns>發現鍵值則回傳真值並將鍵值移除</returns>
        public static bool DeleteMusicEffect(string paramName)
        {
            // Returns false and changes nothing when the name is absent.
            bool result = musicEffect.ContainsKey(paramName);
            
            if (result)
                musicEffect.Remove(paramName);
            return result;
        }

        /// <summary>
        /// 新增一個聲音效果
        /// </summary>
        /// <param name="paramNames">聲音的名稱</param>
        /// <param name="paramSoundEffects"></param>
        /// <returns>無異常狀態則回傳真值</returns>
        public static bool AddSoundEffect(string[] paramNames, params SoundEffectInstance[] paramSoundEffects)
        {
            // Uses the same pairing and overwrite rules as AddMusicEffect, applied to the sound
            // table.
            bool bol = paramNames.Length == paramSoundEffects.Length;

            for (int i = 0; bol && i < paramNames.Length; i++)
            {
                SetSoundEffect(paramNames[i], paramSoundEffects[i]);
            }

            return bol;
        }
        /// <summary>
        /// 取得指定鍵值的聲音物件
        /// </summary>
        /// <param name="paramName">指定的鍵值</param>
        /// <returns>找到鍵值則回傳物件</returns>
        public static SoundEffectInstance GetSoundEffect(string paramName)
        {
            SoundEffectInstance result = (soundEffect.ContainsKey(paramName)) ?
                                            soundEffect[paramName] : null;

            return result;
        }
        /// <summary>
        /// 替換指定鍵值的聲音物件
        /// </summary>
        /// <param name="paramName">指定的鍵值</param>
        /// <param name="paramSoundEffect">聲音物件</param>
        public static void SetSoundEffect(string paramName, SoundEffectInstance paramSoundEffect)
        {
            if (soundEffect.ContainsKey(paramName))
                soundEffect[paramName] = paramSoundEffect;
            else
                soundEffect.Add(paramName, paramSoundEffect);
        }
        /// <summary>
        /// 刪除指定的鍵值
        /// </summary>
        /// <param name="paramName">指定的鍵值</param>
        /// <returns>發現鍵值則回傳真值並將鍵值移除</returns>
        public static bool DeleteSoundEffect(string paramName)
        {
            bool result = soundEffect.ContainsKey(paramName);

            if (result)
                soundEffect.Remove(paramName);
            return result;
        }

        /// <summary>
        /// 清除所有資料
        /// </summary>
        public static void Clrscr()
        {
            ClrscrMusic();
            ClrscrSound();
        }
        /// <summary>
        /// 清除所有的聲音資料
        /// </summary>
        public static void ClrscrSound()
        {
            if(soundEffect != null)
                soundEffect.Clear();
        }
        /// <summary>
        /// 清除所有的背景音樂資料
        /// </summary>
        public static void ClrscrMusic()
        {
            if (musicEffect != null)
                musicEffect.Clear();
        }
    }
}
