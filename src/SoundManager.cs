/*
 * Keeps a single audio object alive across scenes, with one AudioSource per kind of effect.
 * Because each kind has its own source, different effects can overlap, while calling the same
 * effect again restarts it. The Instance getter creates the object on first use. Awake then adds
 * the sources, loads the clips from the Resources "SoundClip" folder and marks the object
 * persistent. Each Play method sets its clip on its own source and plays it. PlaySoundAudio
 * instead looks up any clip in that folder by name. StopSoundAudio and OpenSoundAudio switch only
 * two of the sources on or off and record the state in isStop.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only by the Instance getter; Awake never sets it.
    /// </summary>
    private static SoundManager instance;

    AudioSource StarAudio;
    AudioSource SoundAudio;
    AudioSource boomAudio;
    AudioSource warningAudio;
    AudioSource brickAudio;
    AudioSource flashAudio;
    AudioSource winAudio;
    AudioSource startAudio;
    AudioSource itemAudio;
    AudioSource recoverAudio;
    AudioSource addBallAudio;

    AudioClip StarClip;
    AudioClip[] SoundClip;
    AudioClip boomClip;
    AudioClip warningClip;
    AudioClip brickClip;
    AudioClip flashClip;
    AudioClip winClip;
    AudioClip startClip;
    AudioClip itemClip;
    AudioClip recoverClip;
    AudioClip addBallClip;

    public bool isStop;
    public static SoundManager Instance
    {
        get
        {
            // AddComponent on a new, active GameObject runs Awake at once, so the sources and
            // clips are ready before the getter returns.
            if (instance == null)
            {
                instance = new GameObject("AudioManager").AddComponent<SoundManager>();
            }
            return instance;
        }
    }
    void Awake()
    {
        // Eleven separate sources on one GameObject; if two effects shared one source, playing one
        // would cut the other off.
        StarAudio = this.gameObject.AddComponent<AudioSource>();
        SoundAudio = this.gameObject.AddComponent<AudioSource>();
        boomAudio = this.gameObject.AddComponent<AudioSource>();
        warningAudio = this.gameObject.AddComponent<AudioSource>();
        brickAudio =this.gameObject.AddComponent<AudioSource>();
        flashAudio = this.gameObject.AddComponent<AudioSource>();
        winAudio = this.gameObject.AddComponent<AudioSource>();
        startAudio = this.gameObject.AddComponent<AudioSource>();
        itemAudio = this.gameObject.AddComponent<AudioSource>();
        recoverAudio = this.gameObject.AddComponent<AudioSource>();
        addBallAudio = this.gameObject.AddComponent<AudioSource>();

        StarClip = Resources.Load<AudioClip>("SoundClip/Star");
        StarClip = Resources.Load<AudioClip>("SoundClip/Star");
        // Loads every clip in the folder, including those also loaded one by one below;
        // PlaySoundAudio searches this array by asset name.
        SoundClip = Resources.LoadAll<AudioClip>("SoundClip");
        boomClip = Resources.Load<AudioClip>("SoundClip/Boom");
        warningClip = Resources.Load<AudioClip>("SoundClip/Warning");
        brickClip = Resources.Load<AudioClip>("SoundClip/Brick");
        flashClip = Resources.Load<AudioClip>("SoundClip/Flash");
        winClip = Resources.Load<AudioClip>("SoundClip/Win");
        startClip = Resources.Load<AudioClip>("SoundClip/Start");
        itemClip = Resources.Load<AudioClip>("SoundClip/Items");
        recoverClip = Resources.Load<AudioClip>("SoundClip/Recover");
        addBallClip = Resources.Load<AudioClip>("SoundClip/Addball");

        // Keeps the object across scene loads, so the lazily created singleton is built only once.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// 播放道具投放提示
    /// </summary>
    public void PlayStarAudio()
    {
        // Assigning the clip and calling Play restarts the effect from the beginning if it is
        // already sounding; the other single-clip methods work the same way.
        StarAudio.clip = StarClip;
        StarAudio.Play();
    }
    /// <summary>
    /// 播放游戏内额外的声音
    /// </summary>
    public void PlaySoundAudio(string name)
    {
        // Linear search by clip name; the first match replaces whatever SoundAudio was playing. An
        // unknown name, or an empty folder, plays nothing and raises no error.
        for (int i = 0; i < SoundClip.Length; i++)
        {
            if (name == SoundClip[i].name)
            {
                SoundAudio.clip = SoundClip[i];
                SoundAudio.Play();
                break;
            }
        }
    }
    /// <summary>
    /// 播放获得道具声
    /// </summary>
    public void PlayAddBallAudio()
    {
        addBallAudio.clip = addBallClip;
        addBallAudio.Play();
    }
    /// <summary>
    /// 播放方块破坏声
    /// </summary>
    public void PlayBrickAudio()
    {
        // Only the brick sound checks isPlaying, so a burst of brick hits plays it once instead of
        // restarting it on every hit; hits during playback are dropped.
        if (!brickAudio.isPlaying)
        {
            brickAudio.clip = brickClip;
            brickAudio.Play();
        }
    }
    /// <summary>
    /// 播放过关烟花声
    /// </summary>
    public void PlayFlashAudio()
    {
        flashAudio.clip = flashClip;
        flashAudio.Play();
    }
    /// <summary>
    /// 播放胜利提示声
    /// </summary>
    public void PlayWinAudio()
    {
        winAudio.clip = winClip;
        winAudio.Play();
    }
    /// <summary>
    /// 播放开始游戏声
    /// </summary>
    public void PlayStartAudio()
    {
        startAudio.clip = startClip;
        startAudio.Play();
    }
    /// <summary>
    /// 播放获得道具提示声
    /// </summary>
    public void PlayPorpitemAudio()
    {
        itemAudio.clip = itemClip;
        itemAudio.Play();
    }
    /// <summary>
    /// 播放患者回血声
    /// </summary>
    public void PlayRecoverAudio()
    {
        recoverAudio.clip = recoverClip;
        recoverAudio.Play();
    }
    /// <summary>
    /// 播放导弹爆炸声
    /// </summary>
    public void PlayBoomAudio()
    {
        boomAudio.clip = boomClip;
        boomAudio.Play();
    }
    /// <summary>
    /// 播放警告音效
    /// </summary>
    public void PlayWarningAudio()
    {
        warningAudio.clip = warningClip;
        warningAudio.Play();
    }
    /// <summary>
    /// 音效设置
    /// </summary>
    public void StopSoundAudio()
    {
        // Disables only SoundAudio and StarAudio; the other nine sources keep playing. isStop is
        // public so other code can read the current setting.
        SoundAudio.enabled = false;
        StarAudio.enabled = false;
        isStop = true;
    }
    /// <summary>
    /// 音乐设置
    /// </summary>
    public void OpenSoundAudio()
    {
        // Re-enables the same two sources and clears isStop, undoing StopSoundAudio.
        SoundAudio.enabled = true;
        StarAudio.enabled = true;
        isStop = false;
    }
}
