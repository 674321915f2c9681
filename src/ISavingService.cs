/// <summary>
/// Keeps the one SaveInfo and writes it to and reads it from the device.
/// </summary>
public interface ISavingService : IBaseService
{
    /// <summary>
    /// False when there is no save yet; CreateNew then makes one.
    /// </summary>
    bool Load();

    void Save();

    void CreateNew();

    SaveInfo SAVE_INFO { get; }
}
