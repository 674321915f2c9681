/*
 * Moves the magic bag's coins into the player's gold, tagged with eUI.MagicBag, and tracks the
 * amount.
 */
using UnityEngine;

public class CollectBagMoneyCmd : BaseCommand {

    [Inject]
    public IMagicBagModel m_modelMagicBag { get; set; }

    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }
    
    public override void Execute() {
        // The count is read before MakeCollected is called, so the credited amount is the one from
        // before collection.
        var count = m_modelMagicBag.COIN_COUNT;
        m_modelMagicBag.MakeCollected();
        m_modelPlayer.UpdateGold(count, eUI.MagicBag);
        m_serviceTrack.Track("CollectMoney", "", "", count);
    }
}
