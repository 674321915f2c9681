/*
 * Marks the ad reward as fetched, credits its gold to the player tagged with eUI.Ad, and tracks
 * the amount.
 */
using UnityEngine;

public class FetchAdRewardCmd : BaseCommand {
    [Inject]
    public IAdModel m_modelAd { get; set; }
    
    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }

    public override void Execute() {
        int gold = m_modelAd.GetRewardGoldCount();
        m_modelAd.SetRewardFetched();
        m_modelPlayer.UpdateGold(gold, eUI.Ad);
        m_serviceTrack.Track("FetchAdReward", "", "", gold);
    }
}
