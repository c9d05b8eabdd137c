/*
 * Plays the selected album's looping prelude at start, then a non-looping track for each season on
 * every SeasonChange event, and pauses, resumes or fades it on the matching game events. Music
 * mute works through AudioListener.volume, while effect sources ignore listener volume and check
 * the SFX flag on each call, so the two switches act independently. After the level starts, each
 * Update counts down the bean streak timer and turns the music spectrum into eight smoothed bands
 * in EightBandsNormalized.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class MusicManager : MonoBehaviour
{
    public static MusicManager access;
    public AudioSource BGMAudioSource;
    public AudioSource BeanAudioSource;

    /// <summary>
    /// Index into AlbumSelections, whose entries serve both as folder names under Sounds/BGM and as
    /// keys of albumDic.
    /// </summary>
    public int AlbumIndex;

    public List<string> AlbumSelections = new List<string>();

    /// <summary>
    /// Seconds left for the next bean to extend the pitch streak; each bean sets it to 1 and Update
    /// counts it down.
    /// </summary>
    private float BeanSoundContinuousTime;
    private float BeanPitch = 1.5f;

    private Dictionary<string, string> albumDic = new Dictionary<string, string>();

    // 声谱图
    private float[] spectrumArray = new float[256];
    private float[] EightBands = new float[8];
    private float[] EightBandsBuffer = new float[8];
    private float[] EightBandsPeak = new float[8];
    private float[] bufferVel = new float[8];
    public float[] EightBandsNormalized = new float[8];

    private void Awake ()
    {
        access = this;
        InitAlbumDict ();
    }

    private void Start ()
    {
        EventDispatcher.access.addEventHandler ("SeasonChange", SwitchSong);
        EventDispatcher.access.addEventHandler ("GamePause", PauseSong);
        EventDispatcher.access.addEventHandler ("GameResume", ResumeSong);
        EventDispatcher.access.addEventHandler ("GameOver", GameOver);

        CheckMusicSetting ();
        PlayPrelude ();
    }

    // 本地化曲名字典
    private void InitAlbumDict ()
    {
        albumDic.Add ("Earth", "星韵");
        albumDic.Add ("Orbit", "拾星");
        albumDic.Add ("MBE", "梦境");
    }

    private void Update ()
    {
        if (!LevelManager.access.hasLevelStarted)
            return;
        CalcBeanSoundContinuous ();
        GetBGMSpectrum ();
        GetBGMEightBands ();
    }

    // 连续吃音符音调提升
    private void CalcBeanSoundContinuous ()
    {
        BeanSoundContinuousTime = Mathf.Max (0, BeanSoundContinuousTime - Time.deltaTime);
        if (BeanSoundContinuousTime <= 0)
            BeanPitch = 1.5f; // 音调重置为 1.5
    }

    public string GetCurrentAlbumName ()
    {
        // Throws KeyNotFoundException when the selected entry is not one of the keys added in
        // InitAlbumDict.
        return albumDic[AlbumSelections[AlbumIndex]];
    }

    // 切换专辑
    public void SwitchAlbum ()
    {
        AlbumIndex++;
        if (AlbumIndex >= AlbumSelections.Count)
            AlbumIndex = 0;
        PlayPrelude ();     // 放前奏
    }

    // 播放专辑的前奏
    private void PlayPrelude ()
    {
        string path = "Sounds/BGM/" + AlbumSelections[AlbumIndex] + "/Prelude";

        AudioClip bgmClip = Resources.Load (path, typeof (AudioClip)) as AudioClip;
        BGMAudioSource.Stop ();
        BGMAudioSource.clip = bgmClip;
        // Unlike PlayBGM this loops and does not touch volume, so it plays at whatever volume the
        // source last had.
        BGMAudioSource.loop = true;
        BGMAudioSource.Play ();
    }

    // 播放BGM
    public void PlayBGM (string bgmPath)
    {
        AudioClip bgmClip = Resources.Load (bgmPath, typeof (AudioClip)) as AudioClip;
        BGMAudioSource.Stop ();
        BGMAudioSource.clip = bgmClip;
        BGMAudioSource.loop = false;
        // Volume starts at 0 and DOTween fades it to 0.8 over 2 seconds, and the track plays once.
        BGMAudioSource.volume = 0;
        BGMAudioSource.DOFade (0.8f, 2f);
        BGMAudioSource.Play ();
    }

    #region 音效相关

    /// <summary>
    /// 播放豆子音效
    /// </summary>
    public void PlayBeanAudio (string soundName, float volume = 0.3f)
    {
        // GetInt returns 0 for a key never saved, so effects start unmuted.
        if (PlayerPrefs.GetInt ("SFXMuted") == 1)
            return;

        AudioClip sfxClip = Resources.Load ("Sounds/Effects/sfx-" + soundName, typeof (AudioClip)) as AudioClip;
        // Ignoring listener volume keeps effects audible when music is muted through
        // AudioListener.volume.
        BeanAudioSource.ignoreListenerVolume = true;
        BeanAudioSource.clip = sfxClip;
        BeanAudioSource.volume = volume;

        // 连续吃音符音调提升
        if (BeanSoundContinuousTime > 0)
            BeanPitch = Mathf.Min (2.5f, BeanPitch + 0.1f);
        // A bean within one second of the last one raises the pitch by 0.1 before playing, capped
        // at 2.5, so the first bean of a streak plays at 1.5, the second at 1.6, and the eleventh
        // and later at 2.5.
        BeanAudioSource.pitch = BeanPitch;
        BeanSoundContinuousTime = 1;

        BeanAudioSource.Play ();
    }

    public void PlaySoundEffect (string soundName,
        Vector3 position = default (Vector3),
        float volume = 0.6f, float pitch = 1, float delay = 0)
    {
        if (PlayerPrefs.GetInt ("SFXMuted") == 1)
            return;

        GameObject audioInstance = GameobjectPooler.current.GetQueuedAudioSource ();
        audioInstance.transform.position = position;

        AudioClip sfxClip = Resources.Load ("Sounds/Effects/sfx-" + soundName, typeof (AudioClip)) as AudioClip;
        audioInstance.GetComponent<AudioSelfDestroy> ().time = sfxClip.length + delay;
        audioInstance.SetActive (true);
        AudioSource audioSource = audioInstance.GetComponent<AudioSource> ();
        audioSource.ignoreListenerVolume = true;
        audioSource.clip = sfxClip;
        audioSource.volume = volume;
        audioSource.pitch = pitch;
        audioSource.PlayDelayed (delay);
    }

    #endregion 音效相关

    #region 事件控制

    // 切换歌曲
    private void SwitchSong (params object[] arg)
    {
        // arg[0] is the season name from SeasonManager, so album Earth in Summer loads
        // Sounds/BGM/Earth/Summer.
        string newSeasonName = (string) arg[0];
        string bgmPath = "Sounds/BGM/" + AlbumSelections[AlbumIndex] + "/" + newSeasonName;
        PlayBGM (bgmPath);
    }

    private void PauseSong (params object[] arg)
    {
        if (BGMAudioSource.isPlaying)
            BGMAudioSource.Pause ();
    }

    // 恢复播放背景音乐
    private void ResumeSong (params object[] arg)
    {
        if (!BGMAudioSource.isPlaying)
            BGMAudioSource.UnPause ();
    }

    // 游戏结束
    private void GameOver (params object[] arg)
    {
        BGMAudioSource.DOFade (0, 2);
    }

    #endregion 事件控制

    #region
    private void GetBGMSpectrum ()
    {
        BGMAudioSource.GetSpectrumData (spectrumArray, 0, FFTWindow.Blackman);
    }

    private void GetBGMEightBands ()
    {
        int count = 0;

        for (int i = 0; i < 8; i++)
        {
            float average = 0;
            // Band i averages 2^i bins, so the bands take 1, 2, 4 up to 128 bins and together use
            // indices 0 through 254 of the 256 samples; band 2, for example, covers bins 3 to 6,
            // each multiplied by its index plus one.
            int sampleCount = (int) Mathf.Pow (2, i);

            for (int j = 0; j < sampleCount; j++)
            {
                average += spectrumArray[count] * (count + 1);
                count++;
            }

            average /= sampleCount;

            EightBands[i] = average * 10;

            // A band 35% or more above its buffer snaps the buffer up, a lower band pulls it down
            // with SmoothDamp over about 0.35 seconds, and a smaller rise leaves it alone. A zero
            // buffer makes any positive band's ratio infinite, so it snaps.
            if (EightBands[i] / EightBandsBuffer[i] >= 1.35f)
            {
                EightBandsBuffer[i] = EightBands[i];
            }
            else if (EightBands[i] < EightBandsBuffer[i])
            {
                EightBandsBuffer[i] = Mathf.SmoothDamp (EightBandsBuffer[i], EightBands[i], ref bufferVel[i], 0.35f);
            }

            // The peak never falls, so each normalized value is the buffer relative to the loudest
            // band value seen so far, from 0 to 1.
            if (EightBandsPeak[i] < EightBands[i])
            {
                EightBandsPeak[i] = EightBands[i];
            }

            EightBandsNormalized[i] = EightBandsPeak[i] > 0 ? EightBandsBuffer[i] / EightBandsPeak[i] : 0;
        }
    }

    // 检查背景音乐设置
    public void CheckMusicSetting ()
    {
        if (PlayerPrefs.GetInt ("BGMusicMuted") == 0)
            AudioListener.volume = 1;
        else
            AudioListener.volume = 0;
    }

    // 背景音乐开关
    public void OnOffBGMusic ()
    {
        // Saves the new choice so CheckMusicSetting, called from Start, restores it on the next
        // run.
        if (PlayerPrefs.GetInt ("BGMusicMuted") != 1)
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt ("BGMusicMuted", 1);
        }
        else
        {
            AudioListener.volume = 1;
            PlayerPrefs.SetInt ("BGMusicMuted", 0);
        }
    }
    public void OnOffSFX ()
    {
        if (PlayerPrefs.GetInt ("SFXMuted") == 1)
            PlayerPrefs.SetInt ("SFXMuted", 0);
        else
            PlayerPrefs.SetInt ("SFXMuted", 1);
    }
    #endregion
}
