/*
 * Plays background music and pooled sound effects through AudioSources added to one AudioActivity
 * object, which also runs the crossfade coroutine. Music uses two looping sources. The first track
 * starts on the current source; each later track starts on the other source and fades in while the
 * current one fades out, and then the two swap roles. Sound effects draw from a pool of at most 20
 * sources, and clips are cached by their Resources path. Init must run before any other call.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;

public class AudioService : IAudioService, IBaseService
{
    private AudioSource m_musicCurSource;
    private AudioSource m_musicNextSource;
    private List<AudioSource> m_soundEffectSource = new List<AudioSource>();
    private AudioActivity m_audioActivity;
    private Dictionary<string, AudioClip> m_audioClips = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Maps each effect path to the source that last played it, so cover mode can restart that same
    /// source.
    /// </summary>
    private Dictionary<string, AudioSource> m_audioSources = new Dictionary<string, AudioSource>();
    private bool m_soundEnable = true;

    public void Init()
    {
        m_audioActivity = AudioActivity.Create();

        m_musicCurSource = m_audioActivity.gameObject.AddComponent<AudioSource>();
        m_musicCurSource.outputAudioMixerGroup = m_audioActivity.audioMixer;
        m_musicNextSource = m_audioActivity.gameObject.AddComponent<AudioSource>();
        m_musicNextSource.outputAudioMixerGroup = m_audioActivity.audioMixer;

		m_musicCurSource.loop = true;
		m_musicNextSource.loop = true;
    }

    /// <summary>
    /// Write-only. Turning it off mutes both music sources and makes PlaySoundEffect drop new
    /// effects, while effects already playing go on. Setting the current value changes nothing.
    /// </summary>
    public bool SOUND_ENABLE
    {
        set
        {
            if(value != m_soundEnable)
            {
                m_musicCurSource.mute = !value;
                m_musicNextSource.mute = !value;
                m_soundEnable = value;
            }
        }
    }

    public void PlayMusic(string path, bool loop = true, float volume = 0.6f)
    {
        AudioClip clip = getAudioClip(path);
        if(clip == null)
        {
            return;
        }

        // An empty current source means no music has started yet, so the track plays at once with
        // no fade.
        if (m_musicCurSource.clip == null)
        {
            m_musicCurSource.clip = clip;
            m_musicCurSource.volume = volume;
            m_musicCurSource.pitch = 1;
            m_musicCurSource.loop = loop;
            m_musicCurSource.Play();
        }
        else
        {
            m_musicNextSource.clip = clip;
            m_musicNextSource.time = 0;
            m_musicNextSource.volume = volume;
            m_musicNextSource.pitch = 1;
            m_musicNextSource.loop = loop;
            m_musicNextSource.Play();
            fadeToNextMusic();
        }
    }
		
	public void PlaySoundEffect(string path, float volume = 1, float pitch = 1, bool cover = false)
	{
        if(!m_soundEnable)
        {
            return;
        }

        AudioClip clip = getAudioClip(path);
        if (clip == null)
        {
            return;
        }

        AudioSource source = null;
        // With cover set and a source already recorded for this path, that source is restarted
        // even if it is still playing; otherwise an idle source is taken from the pool.
        if (!cover || !m_audioSources.TryGetValue(path, out source))
        {
            source = getAvailableSoundEffectSource();
        }
        // Null means all 20 pooled sources are busy, so the effect is dropped.
        if (source == null)
        {
            return;
        }
        playSoundEffect(path, source, clip, volume, pitch);
	}

    private void fadeToNextMusic()
    {
        m_audioActivity.StartCoroutine(_fadeToNextMusic());
    }

    private IEnumerator _fadeToNextMusic()
    {
        float fadeInTime = 0.8f;
        float fadeOutTime = 0.8f;
        float fadeTime = 1.5f;
        float time = 0;
        // The next track fades in up to the volume it was asked for.
        float nextVolume = m_musicNextSource.volume;
        while(time < fadeTime)
        {
            if(time <= fadeOutTime)
            {
                // Fades the current track linearly from 1 to 0 over the first 0.8 s, starting from
                // 1 whatever its previous volume was.
                m_musicCurSource.volume = 1 - time / fadeOutTime;
            }
            else
            {
                m_musicCurSource.volume = 0;
            }
            if(time >= fadeTime - fadeInTime)
            {
                // The next track stays silent until 0.7 s, then ramps up to nextVolume by 1.5 s.
                // With nextVolume 0.6 at time 1.1, it gets (1.1 - 0.7) / 0.8 * 0.6 = 0.3.
                m_musicNextSource.volume = (time - (fadeTime - fadeInTime)) / fadeInTime * nextVolume;
            }
            else
            {
                m_musicNextSource.volume = 0;
            }
            time += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
        m_musicCurSource.Stop();
        yield return new WaitForFixedUpdate();
        AudioSource tmpSource = m_musicCurSource;
        // After the swap, the new track is current and the stopped source waits as the next one
        // for the following PlayMusic call.
        m_musicCurSource = m_musicNextSource;
        m_musicNextSource = tmpSource;
    }

    private void playSoundEffect(string path, AudioSource source, AudioClip clip, float volume, float pitch)
    {
        source.clip = clip;
        source.time = 0;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        if (m_audioSources.ContainsKey(path))
        {
            m_audioSources[path] = source;
        }
        else
        {
            m_audioSources.Add(path, source);
        }
    }

    private AudioClip getAudioClip(string path)
    {
        AudioClip clip = null;
        if (!m_audioClips.TryGetValue(path, out clip))
        {
            clip = Resources.Load<AudioClip>(path);
            // A missing resource is cached as null too, so later calls for that path return null
            // without loading again.
            m_audioClips.Add(path, clip);
        }

        return clip;
    }

    private AudioSource getAvailableSoundEffectSource()
    {
        AudioSource source = null;
        foreach(AudioSource item in m_soundEffectSource)
        {
            if (item == null)
                continue;
            
            if(!item.isPlaying)
            {
                source = item;
                break;
            }
        }
        if (source == null)
        {
            if(m_soundEffectSource.Count >= 20)
            {
                return null;
            }
            source = m_audioActivity.gameObject.AddComponent<AudioSource>();
            source.loop = false;
            m_soundEffectSource.Add(source);
        }
        return source;
    }
}
