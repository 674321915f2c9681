/*
 * Tracks whether an ad reward is waiting to be claimed. The flag lives in the shared save object,
 * and each change is announced through the injected refresh signal. LoadData must run before
 * GetRewardGoldCount, and LoadSaver before the flag methods, because both fields start null.
 */
using UnityEngine;

public class AdModel : IAdModel
{
    private AdSettings m_adSettings;
    private SaveInfo m_saver;

    [Inject]
    public AdRewardRefreshSignal m_signalAdRewardRefresh { get; set; }

    public void LoadData()
    {
        m_adSettings = Resources.Load<AdSettings>("Setting/AdSettings");
    }

    public void LoadSaver(SaveInfo saver)
    {
        m_saver = saver;
    }

    public int GetRewardGoldCount()
    {
        return m_adSettings.m_coinPerWatch;
    }

    public bool HasPendingReward()
    { 
        return m_saver.hasAdReward;
    }

    public void SetAdPlayed()
    {
        m_saver.hasAdReward = true;
        // The signal fires after the flag is written, so listeners that call HasPendingReward see
        // the new value.
        m_signalAdRewardRefresh.Dispatch();
    }

    public void SetRewardFetched()
    {
        m_saver.hasAdReward = false;
        m_signalAdRewardRefresh.Dispatch();
    }
}
