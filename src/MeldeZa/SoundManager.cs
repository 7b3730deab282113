/*
 * Keeps one persistent manager that plays audio clips through a pool of SoundShot children and
 * saves volume and mute in PlayerPrefs. GetInstance finds the manager by name or clones it from
 * Resources. Awake registers it and reads the saved settings, and Start preloads shots and begins
 * a trimming loop that repeats every 5 s. Each Play call reuses the first inactive shot or creates
 * one, gives it a fresh id and the current volume, then plays it at once, after a delay or with a
 * fade-in. A shot deactivates itself when done, which frees it for reuse and lets CheckForExtra
 * destroy it once the pool exceeds maxLoadNum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MeldeZa
{
    public class SoundManager : MonoBehaviour
    {

        /// <summary>
        /// These are the PlayerPrefs keys for the saved settings; renaming either makes the saved
        /// value read back as its default.
        /// </summary>
        private const string KEY_VOLUME="KEY_VOLUME";
        private const string KEY_MUTE="KEY_MUTE";

        private static SoundManager _instance;
        [Tooltip("提前加载的音效数量")]
        [Range(0, 50)]
        public int preLoadNum = 0;

        private SoundShot _soundShot;
        private bool _mute;
        [Tooltip("最多可同时播放的音效数量")]
        [Range(10, 50)]
        public int maxLoadNum = 10;
        /// <summary>
        /// This is the pool of shots: an inactive GameObject marks a shot as free for reuse, and an
        /// active one marks it as busy.
        /// </summary>
        List<SoundShot> soundList = new List<SoundShot>();
        /// <summary>
        /// This counter backs the string ids given to shots; each Play takes the next value, so ids
        /// run "0", "1", "2" and so on.
        /// </summary>
        private int m_ID = 0;
        private float _volume = 1.0f;
        public static SoundManager GetInstance()
        {
            if(_instance == null)
            {
                // The lookup goes by GameObject name, which works because Awake renames its own
                // object to SoundManager.
                GameObject go = GameObject.Find("SoundManager");
                if(go!=null)
                {
                    _instance = go.GetComponent<SoundManager>();
                }
            }
            if (_instance == null)
            {
                // For an active prefab, Instantiate runs the clone's Awake, which replaces
                // _instance with the clone, so the live copy is returned rather than the loaded
                // asset.
                _instance = Resources.Load<SoundManager>("SoundManager/SoundManager");
                Instantiate(_instance);
            }

            return _instance;
        }
        private void Awake()
        {
            _instance = this;
            gameObject.name = "SoundManager";
            // Keeps the manager, and every shot parented under it, alive across scene loads.
            DontDestroyOnLoad(this);

            _volume = PlayerPrefs.GetFloat(KEY_VOLUME, 1.0f);
            // With no saved value, the default of 1 means sound starts muted.
            _mute = (PlayerPrefs.GetInt(KEY_MUTE, 1)==1)?true:false;
        }

        void Start()
        {
            // For example, preLoadNum 40 with maxLoadNum 10 preloads only 10 shots.
            if(maxLoadNum<preLoadNum)
            {
                preLoadNum = maxLoadNum;
            }
            StartCoroutine(PreloadSoud());
            StartCoroutine(CheckForExtra());
        }

        IEnumerator PreloadSoud()
        {
            int len = soundList.Count;
            // The count only gates entry; once inside, the loop adds preLoadNum new shots on top
            // of any existing ones, one per frame.
            if (preLoadNum > 0 && preLoadNum>len)
            {
                int i = 0;
                while(i<preLoadNum)
                {

                    CrearteSoundShot();
                    yield return new WaitForEndOfFrame();
                    i++;
                }
            }
        }

        public bool mute
        {
            get
            {
                return _mute;
            }
            set
            {
                _mute = value;
                // The setting is saved before the empty-pool check, so it persists even when no
                // shots exist yet.
                PlayerPrefs.SetInt(KEY_MUTE, _mute ? 1 : 0);
                PlayerPrefs.Save();
                int i;
                int len = soundList.Count;
                if (len <= 0)
                    return;
                for (i = 0; i < len; i++)
                {
                    soundList[i].mute = _mute;
                }
            }
        }

        public float volume
        {
            get { return _volume; }
            // A shot that is fading ignores the new volume.
            set
            {
                _volume = value;
                PlayerPrefs.SetFloat(KEY_VOLUME, _volume);
                PlayerPrefs.Save();
                int i;
                int len = soundList.Count;
                if (len <= 0)
                    return;
                for (i = 0; i < len; i++)
                {
                    soundList[i].volume = _volume;
                }
            }
        }

        SoundShot CrearteSoundShot()
        {
            if (_soundShot == null)
            {
                _soundShot = Resources.Load<SoundShot>("SoundManager/SoundShot");
            }
            
            SoundShot soundShot = Instantiate(_soundShot);
            soundShot.transform.SetParent(transform);
            soundList.Add(soundShot);
            soundShot.mute = _mute;
            // Starting inactive makes the new shot free for Play, which sets its volume only when
            // it takes the shot.
            soundShot.gameObject.SetActive(false);
            return soundShot;
        }


        public SoundShot FindSound(string id)
        {
            int i;
            int len = soundList.Count;
            if (len <= 0)
                return null;
            for (i = 0; i < len; i++)
            {
                // An id is reassigned when its shot is reused, so an older id then finds nothing,
                // while a finished shot keeps its last id until reused.
                if (soundList[i].id == id)
                {
                    return soundList[i];
                }
            }
            return null;
        }

        private float _lastPlayTime = 0;
        public SoundShot PlayLimit(AudioClip sound)
        {
            // This allows one play per 0.1 s of real time, unaffected by Time.timeScale: after a
            // play at 5.00, a call at 5.05 returns null and one at 5.10 plays.
            if ((Time.realtimeSinceStartup - _lastPlayTime) >= 0.1f)
            {
                _lastPlayTime = Time.realtimeSinceStartup;
                return Play(sound);
            }
            else
            {
                return null;
            }
        }

        public SoundShot Play(AudioClip sound)
        {
            return Play(sound, 1, 0.0f, false);
        }

        public SoundShot Play(AudioClip sound, float delayTime)
        {
            return Play(sound, 1, delayTime, false);
        }

        public SoundShot Play(AudioClip sound, bool loop)
        {
            int repeatTimes = 1;
            if (loop)
                repeatTimes = -1;
            return Play(sound, repeatTimes, 0.0f, false);
        }

        public SoundShot Play(AudioClip sound, bool loop, bool fadeIn)
        {
            int repeatTimes = 1;
            if (loop)
                repeatTimes = -1;
            return Play(sound, repeatTimes, 0.0f, fadeIn);
        }

        public SoundShot Play(AudioClip sound, bool loop, float delayTime = 0.0f, bool fadeIn = false)
        {
            int repeatTimes = 1;
            if (loop)
                repeatTimes = -1;
            return Play(sound, repeatTimes, delayTime, fadeIn);
        }

        public SoundShot Play(AudioClip sound, int repeatTimes = 1, float delayTime = 0.0f, bool fadeIn = false)
        {
            int i;
            int len = soundList.Count;
            SoundShot soundShot = null;
            // If every shot is busy, a new one is created, so the pool can grow past maxLoadNum
            // until CheckForExtra trims it.
            for (i = 0; i < len; i++)
            {
                if (soundList[i].gameObject.activeSelf == false)
                {
                    soundShot = soundList[i];
                    break;
                }
            }


            if (soundShot == null)
            {
                soundShot = CrearteSoundShot();
            }

            // Activating the shot now marks it busy, so a delayed shot is not handed out again
            // while it waits.
            soundShot.gameObject.SetActive(true);
            soundShot.name = sound.name.ToString();
            soundShot.id = m_ID + "";
            m_ID++;
            soundShot.volume = _volume;


            // With a positive delay the fadeIn flag is not used; a zero or negative delay plays at
            // once.
            if (delayTime>0.0f)
            {
                StartCoroutine(PlaySound(delayTime, soundShot, sound, repeatTimes));
            }
            else
            {
                if(fadeIn==false)
                    soundShot.Play(sound, repeatTimes);
                else
                    soundShot.FadeIn(sound, repeatTimes);
            }
            return soundShot;
        }

        private IEnumerator PlaySound(float delayTime, SoundShot soundShot, AudioClip sound, int repeatTimes)
        {
            // The wait is in scaled time, so the delay stretches when Time.timeScale is lowered.
            yield return new WaitForSeconds(delayTime);
            soundShot.Play(sound, repeatTimes);
        }

        /// <summary>
        /// 检测音效数量是否超过上限
        /// </summary>
        IEnumerator CheckForExtra()
        {
            int index = 0;
            int len = soundList.Count;
            int removeCount = 0;
            int count = 0;
            // Only inactive shots are destroyed, so busy shots can keep the pool above maxLoadNum.
            if(len>maxLoadNum)
            {
                while(count<len)
                {
                    // The index advances only past kept shots, because RemoveAt shifts the next
                    // shot into the same slot; with 14 shots and a cap of 10, up to 4 inactive
                    // ones go, and the loop stops once 10 remain.
                    if(soundList[index].gameObject.activeSelf == false)
                    {
                        Destroy(soundList[index].gameObject);
                        soundList.RemoveAt(index);
                        removeCount++;
                    }
                    else
                    {
                        index++;
                    }
                    count++;
                    if ((len-removeCount) <= maxLoadNum)
                        break;
                }
            }
            // Each pass schedules the next by starting a fresh coroutine after 5 s of scaled time.
            yield return new WaitForSeconds(5.0f);
            StartCoroutine(CheckForExtra());
        }
    }
}
