/*
 * Extension method on SoundManager that plays a click sound, loading the clip from Resources at
 * most once per key and reusing the cached clip afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MeldeZa
{
    /// <summary>
    /// 声音扩展类
    /// </summary>
    public static class ESM
    {
        private static Dictionary<string, AudioClip> _tempList = new Dictionary<string, AudioClip>();

        private static AudioClip GetSound(string key, string path)
        {
            // A path that fails to load is cached as null under its key and is not retried.
            if (!_tempList.ContainsKey(key))
            {
                _tempList.Add(key, Resources.Load<AudioClip>(path));
            }
            return _tempList[key];
        }

        /// <summary>
        /// 播放按钮声音
        /// </summary>
        /// <param name="manager"></param>
        public static void PlayClickSound(this SoundManager manager)
        {
            AudioClip clip = GetSound("ClickSound", "SoundManager/click");
            SoundShot s = manager.Play(clip);
            s.name = "ClickSound";
        }
    }

}
