/*
 * Settles a finished run unless argument 0 is positive. It banks the level income into gold and
 * unlocks the collected map items. It also places a tomb at the run's distance if the hero died,
 * and records a new best distance.
 */
using UnityEngine;

public class GameOverCmd : BaseCommand {
    
    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }

    [Inject]
    public IGameCtxModel m_modelGameContext { get; set; }

    [Inject]
    public IMapItemModel m_modelMapItem { get; set; }

    [Inject]
    public ILevelModel m_modelLevel { get; set; }

    [Inject]
    public GameOverSignal m_signalGameOver { get; set; }

    public override void Execute() {
        var intent = getParam(0).ToInt();
        if (intent > 0) {
            return;
        }

        m_modelPlayer.UpdateGold(m_modelGameContext.LEVEL_INCOME);
        // The income is zeroed after crediting so it cannot be banked twice.
        m_modelGameContext.LEVEL_INCOME = 0;
        foreach (var item in m_modelGameContext.LEVEL_COLLECTED_ITEMS) {
            m_modelMapItem.UnlockItem(item);
        }

        var distance = m_modelGameContext.LEVEL_DISTANCE;
        if (m_signalGameOver.HERO_DIE) {
            m_modelLevel.SetTombPosition(m_modelGameContext.CURRENT_LEVEL, m_modelGameContext.LEVEL_DISTANCE);
        }

        // Only a strictly greater distance counts. With a best of 120, a distance of 150 sets
        // LAST_NEW_RECORD and stores 150, while another 120 does not.
        if (distance > m_modelLevel.GetMaxDistance(m_modelGameContext.CURRENT_LEVEL)) {
            m_modelGameContext.LAST_NEW_RECORD = true;
            m_modelLevel.SetMaxDistance(m_modelGameContext.CURRENT_LEVEL, distance);
        }
        else {
            m_modelGameContext.LAST_NEW_RECORD = false;
        }
        m_serviceTrack.Track("GameOver", m_modelGameContext.CURRENT_LEVEL, "", distance);
    }
}
