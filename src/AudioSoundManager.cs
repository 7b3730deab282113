/*
 * Plays the game's sounds through the shared SoundManager instance, loading each clip by path from
 * Resources at call time. OnAwake must run before OnStart or any Play method, because it fetches
 * the instance they all use; OnStart then starts the background music.
 */
using UnityEngine;

using MeldeZa;
public class AudioSoundManager : MonoBehaviour,IManager {

    private SoundManager m_SoundManager;
    /// <summary>
    /// Handle returned when the background music starts, kept so a later call can tell whether that
    /// track is still playing.
    /// </summary>
    private SoundShot m_GameBackgroundMusic;

    public void OnAwake()
    {
        m_SoundManager = SoundManager.GetInstance();
    }
    public void OnStart() {
        PlayGameBackgroundMusic();
    }
    #region 背景音乐
    /// <summary>
    /// Write-only; forwards the value to the shared SoundManager's mute flag.
    /// </summary>
    public bool isMute {
        set {
            m_SoundManager.mute = value;
        }
    }
    /// <summary>
    /// 背景音乐
    /// </summary>
    public void PlayGameBackgroundMusic() {
        // A new track starts only when none exists or the last one stopped, so repeated calls do
        // not stack copies; the extra true argument is given only for this clip.
        if (m_GameBackgroundMusic == null || !m_GameBackgroundMusic.isPlaying) {
            m_GameBackgroundMusic = m_SoundManager.Play(Resources.Load<AudioClip>("Sounds/music_game"),true);
        }
    }
    #endregion

    #region 球跳跃音效
    /// <summary>
    /// 播放球跳跃音频
    /// </summary>
    public void PlayBallJumpSound() {
        m_SoundManager.Play(Resources.Load <AudioClip>("Sounds/Jump"));
    }
    #endregion

    #region 游戏事件
    /// <summary>
    /// 播放按钮点击音频
    /// </summary>
    public void PlayClickSound() {
        m_SoundManager.Play(Resources.Load<AudioClip>("Sounds/按钮"));
    }
    /// <summary>
    /// 播放游戏开始音效
    /// </summary>
    public void PlayGameStart() {
        m_SoundManager.Play(Resources.Load<AudioClip>("Sounds/篮球开球"));
    }
    /// <summary>
    /// 播放篮球combo音效
    /// </summary>
    public void BallComboSound() {
        m_SoundManager.Play(Resources.Load<AudioClip>("Sounds/大力扣篮"));
    }
    /// <summary>
    /// 播放篮子弹飞音效(重置)
    /// </summary>
    public void BallBounceSound() {
        m_SoundManager.Play(Resources.Load<AudioClip>("Sounds/篮球弹飞"));
    }
    /// <summary>
    /// 进入，离开界面音效
    /// </summary>
    public void ActionInOutSound() {
        m_SoundManager.Play(Resources.Load<AudioClip>("Sounds/提示框"));
    }
    #endregion
}
