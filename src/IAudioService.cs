/// <summary>
/// Audio service contract for music, sound effects and a write-only sound switch.
/// </summary>
public interface IAudioService : IBaseService
{
    bool SOUND_ENABLE { set; }
    void PlayMusic (string path, bool loop = true, float volume = 0.6f);
    void PlaySoundEffect(string path, float volume = 1f, float pitch = 1f, bool cover = false);
}
