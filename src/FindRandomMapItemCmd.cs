/*
 * Picks a random map item for the level named by argument 0 and leaves its id in the signal's
 * MAP_ITEM_ID for the caller to read.
 */
using UnityEngine;

public class FindRandomMapItemCmd : BaseCommand {
    
    [Inject]
    public IMapItemModel m_modelMapItem { get; set; }

    [Inject]
    public FindRandomMapItemSignal m_signalFindRandomItem { get; set; }
    
    public override void Execute() {
        var level = getParam(0).ToStr();

        var infos = m_modelMapItem.GetMapItemsByLevel(level);
        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Count - 1. An empty list throws.
        m_signalFindRandomItem.MAP_ITEM_ID = infos[Random.Range(0, infos.Count)].id;
        m_serviceTrack.Track("FindMapItem", level, m_signalFindRandomItem.MAP_ITEM_ID, 0);
    }
}
