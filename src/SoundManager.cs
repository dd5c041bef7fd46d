/*
 * Plays background music on one looping AudioSource and sound effects on a pool of up to 60
 * AudioSources, all on the manager's own GameObject. Clips are loaded by id from Resources under
 * SoundClip and cached. A single on/off value saved in PlayerPrefs drives both music and effects.
 * The play states and the lock flag are static, so every instance shares them. Manage builds the
 * GameObject on first use, and Awake registers whichever instance wakes last.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class SoundManager : MonoBehaviour
{
    private AudioSource bgmAS;
    /// <summary>
    /// While true, the music and effect state setters ignore every change, including those made
    /// through SavePlayState, though the preference itself is still written.
    /// </summary>
    private static bool _locked = false;
    private string PP_SOUND_PLAY_STATE = "ppSoundPlayState";
    private static int _bgmState = 1;
    private static int _effectState = 1;

    private List<AudioSource> effectASList;
    private Dictionary<int, AudioClip> audioClipDic;
    public readonly System.Object _syncObject = new System.Object();
    private static SoundManager _manage;
    public static SoundManager Manage
    {
        get
        {
            // If no instance exists, a new GameObject gets the component; AddComponent runs Awake,
            // which also sets _manage.
            if (_manage == null)
            {
                GameObject g = new GameObject();
                g.name = "SoundManager";
                _manage = g.AddComponent<SoundManager>();
            }
            return _manage;
        }
    }
    void Awake()
    {
        effectASList = new List<AudioSource>();
        audioClipDic = new Dictionary<int, AudioClip>();
        // The first AudioSource added is kept for music; effect sources are added later beside it.
        bgmAS = createAudioSource();
        bgmAS.playOnAwake = false;
        bgmAS.loop = true;
        // Both states start from the saved preference, so sound saved off stays off after a restart.
        _bgmState = SavePlayState;
        _effectState = SavePlayState;
        _manage = this;
    }

    void OnDestroy()
    {
        _manage = null;
    }

    public bool Locked
    {
        get
        {
            return _locked;
        }
        set
        {
            _locked = value;
        }
    }

    /// <summary>
    /// 保存声音状态
    /// </summary>
    public int SavePlayState
    {
        get
        {
            return PlayerPrefs.GetInt(PP_SOUND_PLAY_STATE, 1);
        }
        set
        {
            PlayerPrefs.SetInt(PP_SOUND_PLAY_STATE, value);
            // The preference is written first, so the setters below read back the new value when
            // turning sound on.
            BGMPlayState = value;
            EffectPlayState = value;
        }
    }
    public int BGMPlayState
    {
        get
        {
            // Music state reads and writes lock _syncObject; the effect state does not.
            lock (_syncObject)
            {
                return _bgmState;
            }
        }
        set
        {
            lock (_syncObject)
            {
                if (Locked)
                {
                    return;
                }
                if (_bgmState == value)
                {
                    return;
                }
                _bgmState = value;
                // Turning on takes the saved value instead, so music stays off if the saved state
                // is 0. For example, with saved 1 and state 0, setting 1 gives state 1, enables
                // the source and restarts its clip.
                if (value >= 1)
                {
                    _bgmState = SavePlayState;

                }
                bgmAS.enabled = _bgmState >= 1;
                if (_bgmState >= 1)
                {
                    bgmAS.Play();
                }
                else
                {
                    bgmAS.Stop();
                }
            }


        }
    }

    /// <summary>
    /// 获取设置音效播放状态-跟配置文件关联
    /// </summary>
    public int EffectPlayState
    {
        get
        {
            return _effectState;
        }
        set
        {
            if (Locked)
            {
                return;
            }
            _effectState = value;
            // Same rule as music: on means the saved value. Unlike music there is no early return
            // for an unchanged value, so every source is re-enabled or stopped each time.
            if (value >= 1)
            {
                _effectState = SavePlayState;
            }



            for (int i = 0; i < effectASList.Count; i++)
            {
                effectASList[i].enabled = _effectState >= 1;
                if (_effectState <= 0)
                {
                    effectASList[i].Stop();
                }
            }
        }
    }
    /// <summary>
    /// 播放BGM
    /// </summary>
    /// <param name="audioClip"></param>
    public void playBGMByAudioClip(AudioClip audioClip)
    {
        bgmAS.Stop();
        bgmAS.clip = audioClip;
        // The clip is assigned even while music is off, so turning music on later plays it.
        if (BGMPlayState >= 1)
        {

            bgmAS.Play();

        }
    }

    public void playBGMById(int clipId)
    {
        playBGMByAudioClip(getAudioClipById(clipId));
    }

    /// <summary>
    /// 停止播放BGM
    /// </summary>
    public void stopBGM()
    {
        bgmAS.Stop();
    }

    public void setBGMPitch(int num)
    {
        // The int becomes the source's pitch, so only whole-number pitches are possible; 1 is
        // normal speed.
        bgmAS.pitch = num;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="audioClip"></param>
    public void playEffectByAudioClip(AudioClip audioClip)
    {
        if (EffectPlayState <= 0)
        {
            return;
        }
        AudioSource temAS = null;

        if (temAS == null)
        {
            // Reuses the first idle source; if all are busy a new one is added until 60 exist,
            // after which the effect is dropped.
            for (int i = 0; i < effectASList.Count; i++)
            {
                if (!effectASList[i].isPlaying)
                {
                    temAS = effectASList[i];
                    break;
                }
            }
        }

        if (temAS == null && effectASList.Count < 60)
        {
            temAS = createAudioSource();
            effectASList.Add(temAS);
        }

        if (temAS != null)
        {
            temAS.Stop();
            temAS.clip = audioClip;
            temAS.Play();

        }
    }
    public void playEffectById(int clipId)
    {

        if (EffectPlayState <= 0)
        {
            return;
        }
        playEffectByAudioClip(getAudioClipById(clipId));
    }

    private AudioSource createAudioSource()
    {
        return gameObject.AddComponent<AudioSource>();
    }
    private AudioClip getAudioClipById(int id)
    {
        if (!audioClipDic.ContainsKey(id))
        {

            // Id 7 loads "SoundClip/clip_7". A failed load caches null, so that id is not tried
            // again.
            string path = string.Format("clip_{0:D}", id);
            AudioClip clip = ResourcesManage.Manage.loadAsset<AudioClip>("SoundClip", path);
            audioClipDic.Add(id, clip);
        }
        return audioClipDic[id];
    }
    /// <summary>
    /// AudioClip是否正在播放
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <returns></returns>
    public bool clipIsPlayIng(int id)
    {
        // Only clips already cached and playing on effect sources count; the music source is not
        // checked.
        if (audioClipDic.ContainsKey(id))
        {
            for (int i = 0; i < effectASList.Count; i++)
            {
                if (effectASList[i].clip == audioClipDic[id] && effectASList[i].isPlaying)
                {
                    return true;
                }
            }
        }

        return false;
    }
    public void loadGameSceneBGM(int clipId, AudioClip clip)
    {
        // Pre-registers a clip under an id, so later lookups use it instead of Resources; an id
        // already cached keeps its clip.
        if (!audioClipDic.ContainsKey(clipId))
        {
            audioClipDic.Add(clipId, clip);
        }
    }
}
