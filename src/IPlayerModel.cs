/// <summary>
/// The player's gold, laurel, tutorial flag and mute setting, all kept in the save.
/// </summary>
public interface IPlayerModel : IBaseModel
{
    bool TUTORIAL { get; set; }

    int GetGold();

    /// <summary>
    /// Adds count (negative to spend) and dispatches GoldRefreshSignal with sourceUI, the panel the
    /// gold came from (eUI.None when it came from no panel).
    /// </summary>
    void UpdateGold(int count, eUI sourceUI = eUI.None);

    int GetLaurel();

    bool IsMute();

    void SetMute(bool mute);
}
