/// <summary>
/// Magic bag: coins build up with real time since the last collect, up to the bag level's capacity.
/// </summary>
public interface IMagicBagModel : IBaseModel
{
    int COIN_COUNT { get; }

    float FILL_PERCENT { get; }

    bool IS_FULL { get; }

    /// <summary>
    /// Recomputes COIN_COUNT from the time passed since the last collect.
    /// </summary>
    void Refresh();

    void MakeCollected();

    MagicBagInfo GetBagInfo();
}
