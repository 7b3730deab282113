/*
 * Plays one clip on its own AudioSource, added if missing, either a set number of times or in an
 * endless loop. It deactivates its GameObject when finished so SoundManager can reuse it. Finite
 * plays run in the StartPlay coroutine, which restarts the clip after each clip length. Fades are
 * stepped by InvokeRepeating every 0.1 s, and _isFading blocks the volume setter until the fade
 * ends; a fade-in aims at SoundManager's current volume.
 */
using UnityEngine;
using System.Collections;

namespace MeldeZa
{
    public class SoundShot : MonoBehaviour
    {
        public string id;

        AudioSource _audioSource;
        private bool _playing;
        private float _soundLengthTime;
        private int _playTimes;
        /// <summary>
        /// While this is true, the volume setter ignores outside writes so they cannot overwrite
        /// the fade steps.
        /// </summary>
        private bool _isFading = false;
        /// <summary>
        /// This is the volume step per 0.1 s tick: a fade from 0 to 1 takes 20 ticks, about 2 s.
        /// </summary>
        private float _fadeValue = 0.05f;
        private void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
            if (_audioSource == null)
            {
                _audioSource = gameObject.AddComponent<AudioSource>();
            }
            _audioSource.playOnAwake = false;
        }

        /// <summary>
        /// 播放声音，repeatTimes是声音重复次数 mark:[repeatTimes==(-1)代表无限循环]
        /// </summary>
        public void Play(AudioClip sound, int repeatTimes = 1)
        {
            AudioClip soundClip;
            if (sound != null)
                soundClip = sound;
            else
            {
                Debug.LogError("没有播放音效，检查音效！！");
                return;
            }

            _playing = true;
            _audioSource.clip = soundClip;
            // A negative count loops with no coroutine, so the shot stays active and busy; in this
            // class only FadeOut ends it.
            if (repeatTimes < 0)
            {
                _audioSource.loop = true;
                this.gameObject.SetActive(true);
                _audioSource.Play();
            }
            else
            {
                _soundLengthTime = sound.length;
                _playTimes = repeatTimes;
                if (this.gameObject.activeSelf != true)
                {
                    this.gameObject.SetActive(true);
                }
                // A repeatTimes of 0 skips playback and goes straight to deactivation.
                StartCoroutine(StartPlay());
            }
            soundClip = null;
        }

        IEnumerator StartPlay()
        {
            // The coroutine waits one clip length in scaled time per play: a 1.5 s clip played
            // twice starts at 0 and 1.5, and the shot ends at 3.
            while (_playTimes > 0)
            {
                _playTimes--;
                _audioSource.Play();
                yield return new WaitForSeconds(_soundLengthTime);
            }

            if (_playTimes <= 0)
            {
                // Clips of 0.2 s or less keep the shot active for an extra 0.2 s before it is
                // released.
                if (_soundLengthTime <= 0.2f)
                {
                    StartCoroutine(DelayStop());
                }
                else
                {
                    _playing = false;
                    this.gameObject.SetActive(false);
                }
            }
        }

        IEnumerator DelayStop()
        {
            yield return new WaitForSeconds(0.2f);
            _playing = false;
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置静音
        /// </summary>
        public bool mute
        {
            get { return _audioSource.mute; }
            set
            {
                _audioSource.mute = value;
            }
        }
        /// <summary>
        /// 音乐是否在播放
        /// </summary>
        public bool isPlaying
        {
            get { return _playing; }
        }

        /// <summary>
        /// 循环播放
        /// </summary>
        public bool loop
        {
            get { return _audioSource.loop; }
            set
            {
                _audioSource.loop = value;
            }
        }

        /// <summary>
        /// 设置音量
        /// </summary>
        public float volume
        {
            get { return _audioSource.volume; }
            set
            {
                if (_isFading)
                    return;
                _audioSource.volume = value;
            }
        }

        /// <summary>
        /// 淡入
        /// </summary>
        public void FadeIn(AudioClip sound, int repeatTimes = 1)
        {
            // The source is zeroed directly, so a fade still running does not block it.
            _audioSource.volume = 0.0f;
            Play(sound, repeatTimes);
            // Cancels any fade still scheduled, so a running fade-out cannot undo this fade-in.
            CancelInvoke();
            _isFading = true;
            // The method is named by string here, so renaming FadeInEffect breaks this call.
            InvokeRepeating("FadeInEffect", 0.0f, 0.1f);
        }

        /// <summary>
        /// 淡出
        /// </summary>
        public void FadeOut()
        {
            if (this.isPlaying == false)
                return;
            CancelInvoke();
            _isFading = true;
            InvokeRepeating("FadeOutEffct", 0.0f, 0.1f);
        }

        /// <summary>
        /// 淡出效果
        /// </summary>
        void FadeOutEffct()
        {

            _audioSource.volume -= _fadeValue;
            // AudioSource clamps volume to 0..1, so the steps reach exactly 0; from 0.3 this takes
            // 6 ticks.
            if (_audioSource.volume <= 0)
            {
                // The flag is cleared first so the volume setter applies the final value instead
                // of ignoring it.
                _isFading = false;
                volume = 0.0f;
                CancelInvoke();
                _playing = false;
                this.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 淡入效果
        /// </summary>
        void FadeInEffect()
        {
            _audioSource.volume += _fadeValue;
            // The target is read on every tick, so a change to the manager's volume mid-fade moves
            // the end point; with a target of 0, the first tick ends the fade.
            if (_audioSource.volume >= SoundManager.GetInstance().volume)
            {
                _isFading = false;
                volume = SoundManager.GetInstance().volume;
                CancelInvoke();
            }
        }
    }
}
