using UnityEngine;
using System.Collections.Generic;
using PELRINEX.Libs;


/// <summary>
/// Singleton audio controller with one AudioSource per channel (music, effects, voice); each
/// channel's on/off flag is persisted as a "True"/"False" string.
/// </summary>
public class SoundManager : PELRINEXMonoSingleton<SoundManager>
{
    /// <summary>
    /// 배경음악 On/Off 여부
    /// </summary>
    public bool backgroundMusicOnOff { get; private set; }

    /// <summary>
    /// 사운드 이펙트 On/Off 여부
    /// </summary>
    public bool soundEffectOnOff { get; private set; }

    /// <summary>
    /// 보이스 On/Off
    /// </summary>
    public bool voiceOnOff { get; private set; }

    /// <summary>
    /// 배경음악 재생기
    /// </summary>
    [SerializeField]
    private AudioSource bgmAudioSource = null;

    /// <summary>
    /// 효과음 재생기
    /// </summary>
    [SerializeField]
    private AudioSource sfxAudioSource = null;

    /// <summary>
    /// 음성 재생기
    /// </summary>
    [SerializeField]
    private AudioSource voiceAudioSource = null;

    /// <summary>
    /// 경로 Prefix
    /// </summary>
    private readonly string prefixPath = "Sound";

    /// <summary>
    /// 사운드 이펙트 설정 키
    /// </summary>
    private readonly string userSoundEffectKey = "userSoundEffect";

    /// <summary>
    /// 배경음악 설정 키
    /// </summary>
    private readonly string userBackgroudMusicKey = "userBackgroudMusic";

    /// <summary>
    /// 보이스 사운드 설정 키
    /// </summary>
    private readonly string userVoiceKey = "userVoice";

    /// <summary>
    /// 효과음 사운드 리소스 저장 Dictionary
    /// </summary>
    private Dictionary<int, AudioClip> soundEffectDic = new Dictionary<int, AudioClip>();

    protected override void OnSingletonAwake()
    {
        // 저장된 배경음악 On/Off 유무 불러오기
        var userBgmOnOff = PlayerPrefsUtil.GetString(userBackgroudMusicKey);
        // This initial value is overwritten by TryParse, which sets it to false on failure; the
        // else branches supply the true default.
        bool backgroundMusicResult = true;

        // A missing or unparsable stored value (e.g. first launch) falls through to the else
        // branch, so every channel starts enabled.
        if (bool.TryParse(userBgmOnOff, out backgroundMusicResult) == true)
        {
            backgroundMusicOnOff = backgroundMusicResult;
        }
        else
        {
            backgroundMusicOnOff = true;
        }

        // 저장된 사운드 On/Off 유무 불러오기
        var userEffectOnOff = PlayerPrefsUtil.GetString(userSoundEffectKey);

        // The music result variable is reused here as scratch; the out parameter is reassigned
        // before it is read.
        if (bool.TryParse(userEffectOnOff, out backgroundMusicResult) == true)
        {
            soundEffectOnOff = backgroundMusicResult;
        }
        else
        {
            soundEffectOnOff = true;
        }

        // 저장된 보이스 On/Off 유무 불러오기
        var userVoiceOnOff = PlayerPrefsUtil.GetString(userVoiceKey);

        if (bool.TryParse(userVoiceOnOff, out backgroundMusicResult) == true)
        {
            voiceOnOff = backgroundMusicResult;
        }
        else
        {
            voiceOnOff = true;
        }
    }

    /// <summary>
    /// Stops all channels and unloads their clips when the singleton is destroyed.
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        StopBackgroundMusic();
        StopSoundEffects();
        StopVoice();
    }

    /// <summary>
    /// 효과음 재생
    /// </summary>
    /// <param name="sourceClip">Audio Clip</param>
    /// <param name="clipVolume">Audio Clip Volume 볼륨 크기</param>
    public void PlaySoundEffect(AudioClip sourceClip, float clipVolume)
    {
        // A disabled effects channel drops the request silently; nothing is queued for later.
        if (soundEffectOnOff == false)
        {
            return;
        }

        // PlayOneShot mixes over clips already playing, so several effects can overlap on this one
        // source.
        sfxAudioSource.PlayOneShot(sourceClip, clipVolume);
    }

    #region SoundEffect
    /// <summary>
    /// Sound Index를 사용해서 Sound 효과음 플레이
    /// Resources/{Sound} 경로에 있는 데이터를 참조
    /// </summary>
    public void PlaySoundEffectById(int soundIndex)
    {
        if (soundEffectOnOff == false)
        {
            return;
        }

        // Ids of zero or below are treated as "no sound" and skipped before the table lookup.
        if (soundIndex <= 0)
        {
            return;
        }

        // DB 에서 Sound 데이터를 읽어옴
        var soundData = Singleton<SoundDataTable>.Instance.GetData(soundIndex);

        if (soundData != null)
        {
            AudioClip resourceAudioClip = null;

            // Only successfully loaded clips are cached, so a failed load is retried on the next
            // call with the same id.
            if (soundEffectDic.TryGetValue(soundIndex, out resourceAudioClip) == false)
            {
                resourceAudioClip = UiHelper.LoadAudioClip(string.Format("{0}/{1}", prefixPath, soundData.soundPath));

                if (resourceAudioClip != null)
                {
                    // 자주 사용되기 때문에 Dictionary에 Cache
                    soundEffectDic.Add(soundIndex, resourceAudioClip);
                }
            }

            if (resourceAudioClip != null)
            {
                PlaySoundEffect(resourceAudioClip, soundData.volume);
            }

        }
    }
    #endregion

    #region Background Music
    /// <summary>
    /// 배경 음악 재생
    /// </summary>
    /// <param name="sourceClip">Audio Clip</param>
    /// <param name="clipVolume">Audio Clip Volume 볼륨 크기</param>
    public void PlayBackgroundMusic(AudioClip sourceClip, float clipVolume, bool loop)
    {
        // When music is off the previous clip keeps its assignment; it is released by
        // StopBackgroundMusic when the channel is switched off.
        if(backgroundMusicOnOff == false)
        {
            return;
        }

        // The previous clip is unloaded before the swap. Passing the same clip that is already
        // assigned would unload the clip that is about to play.
        if (bgmAudioSource.clip != null)
        {
            // 이전 Clip이 있음 Resources에서 Free 해준다.
            Resources.UnloadAsset(bgmAudioSource.clip);
            bgmAudioSource.clip = null;
        }

        bgmAudioSource.clip = sourceClip;
        bgmAudioSource.volume = clipVolume;
        bgmAudioSource.loop = loop;
        bgmAudioSource.Play();
    }

    /// <summary>
    /// Sound Index 를 사용해서 배경음악 플레이
    /// Resources/{Sound} 경로에 있는 데이터를 참조
    /// </summary>
    public void PlayBackgroundMusicById(int soundIndex)
    {
        if (backgroundMusicOnOff == false)
        {
            return;
        }

        if (soundIndex <= 0)
        {
            return;
        }

        // DB 에서 Sound 데이터를 읽어옴
        var soundData = Singleton<SoundDataTable>.Instance.GetData(soundIndex);

        if (soundData != null)
        {
            var resourceBgmData = UiHelper.LoadAudioClip(string.Format("{0}/{1}", prefixPath, soundData.soundPath));

            // A null clip from a failed load still reaches PlayBackgroundMusic, which clears the
            // old clip and plays nothing.
            PlayBackgroundMusic(resourceBgmData, soundData.volume, soundData.IsEnabled);
        }
    }
    #endregion

    #region Voice
    /// <summary>
    /// 보이스 사운드 재생
    /// </summary>
    public void PlayVoice(AudioClip sourceClip, float clipVolume, bool loop)
    {
        if (voiceOnOff == false)
        {
            return;
        }

        // Same unload-then-replace order as the music channel: one voice clip at a time.
        if (voiceAudioSource.clip != null)
        {
            // 이전 Clip이 있음 Resources에서 Free 해준다.
            Resources.UnloadAsset(voiceAudioSource.clip);
            voiceAudioSource.clip = null;
        }

        voiceAudioSource.clip = sourceClip;
        voiceAudioSource.volume = clipVolume;
        voiceAudioSource.loop = loop;
        voiceAudioSource.Play();
    }

    public void PlayVoiceById(int voiceIndex)
    {
        if (voiceOnOff == false)
        {
            return;
        }

        if (voiceIndex <= 0)
        {
            return;
        }

        // DB 에서 Sound 데이터를 읽어옴
        var soundData = Singleton<SoundDataTable>.Instance.GetData(voiceIndex);

        if (soundData != null)
        {
            var resourceVoiceData = UiHelper.LoadAudioClip(string.Format("{0}/{1}", prefixPath, soundData.soundPath));

            // Voice clips never loop here, whatever the table's loop setting is.
            PlayVoice(resourceVoiceData, soundData.volume, false);
        }
    }
    #endregion

    /// <summary>
    /// 배경음악 정지
    /// </summary>
    public void StopBackgroundMusic()
    {
        // Stop before unloading, so the source is not holding a clip that is being freed while it
        // plays.
        bgmAudioSource.Stop();

        if (bgmAudioSource.clip != null)
        {
            // 이전 Clip이 있음 Resources에서 Free 해준다.
            Resources.UnloadAsset(bgmAudioSource.clip);
            bgmAudioSource.clip = null;
        }
    }

    /// <summary>
    /// 효과음 정지
    /// </summary>
    public void StopSoundEffects()
    {
        // Stop cuts every one-shot on this source; the whole effect cache is then unloaded and
        // emptied, so the next play reloads from Resources.
        sfxAudioSource.Stop();

        if (soundEffectDic.Count > 0)
        {
            // 자원 Free
            var soundEffectEnumerator = soundEffectDic.GetEnumerator();

            while (soundEffectEnumerator.MoveNext())
            {
                if (soundEffectEnumerator.Current.Value != null)
                {
                    Resources.UnloadAsset(soundEffectEnumerator.Current.Value);
                }
            }

            soundEffectDic.Clear();
        }
    }

    /// <summary>
    /// 보이스 사운드 정지
    /// </summary>
    public void StopVoice()
    {
        voiceAudioSource.Stop();

        if (voiceAudioSource.clip != null)
        {
            // 이전 Clip이 있음 Resources에서 Free 해준다.
            Resources.UnloadAsset(voiceAudioSource.clip);
            voiceAudioSource.clip = null;
        }
    }

    /// <summary>
    /// 음악이 재생중인지 체크
    /// </summary>
    public bool IsBackgroundMusicPlaying()
    {
        return bgmAudioSource.isPlaying;
    }

    /// <summary>
    /// 보이스 사운드가 재생중인지 체크
    /// </summary>
    public bool IsVoicePlaying()
    {
        return voiceAudioSource.isPlaying;
    }

    /// <summary>
    /// 사운드 일시정지
    /// </summary>
    public void Pause()
    {
        // Pause and Resume act on all three sources regardless of the on/off flags.
        bgmAudioSource.Pause();
        sfxAudioSource.Pause();
        voiceAudioSource.Pause();
    }

    /// <summary>
    /// 사운드 일시정지 해제
    /// </summary>
    public void Resume()
    {
        bgmAudioSource.UnPause();
        sfxAudioSource.UnPause();
        voiceAudioSource.UnPause();
    }

    /// <summary>
    /// 배경 음악 On/Off 저장
    /// </summary>
    public void SetBackgroundMusicOnOff(bool onOff)
    {
        // The value is saved before the flag changes, and turning a channel off also stops it and
        // releases its clip; turning it on does not restart anything.
        PlayerPrefsUtil.SetString(userBackgroudMusicKey, onOff.ToString());
        backgroundMusicOnOff = onOff;

        if (onOff == false)
        {
            StopBackgroundMusic();
        }
    }

    /// <summary>
    /// 사운드 이펙트 On/Off 저장
    /// </summary>
    public void SetSoundEffectOnOff(bool onOff)
    {
        PlayerPrefsUtil.SetString(userSoundEffectKey, onOff.ToString());
        soundEffectOnOff = onOff;

        if (onOff == false)
        {
            StopSoundEffects();
        }
    }

    /// <summary>
    /// 보이스 On/Off 저장
    /// </summary>
    public void SetVoiceOnOff(bool onOff)
    {
        PlayerPrefsUtil.SetString(userVoiceKey, onOff.ToString());
        voiceOnOff = onOff;

        if (onOff == false)
        {
            StopVoice();
        }
    }
}
