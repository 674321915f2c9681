using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The object that carries the audio sources across scenes and runs the audio coroutines.
/// </summary>
public class AudioActivity : MonoBehaviour
{
    public AudioMixerGroup audioMixer;

    public static AudioActivity Create() {
        GameObject go = new GameObject("AudioActivity");
        Object.DontDestroyOnLoad(go);
        AudioActivity activity = go.AddComponent<AudioActivity>();
        // Null when the mixer asset is absent; the sources then play to the default output.
        activity.audioMixer = Resources.Load<AudioMixerGroup>("Sound/AudioMixer");
        return activity;
    }
}
