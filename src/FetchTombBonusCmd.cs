/*
 * Applies the bonus at the current level's stored tomb position, then resets that stored position
 * to 0.
 */
using UnityEngine;

public class FetchTombBonusCmd : BaseCommand {
    
    [Inject]
    public ILevelModel m_modelLevel { get; set; }

    [Inject]
    public IGameCtxModel m_modelGameCtx { get; set; }
	
    public override void Execute() {
        int position = m_modelLevel.GetTombPosition(m_modelGameCtx.CURRENT_LEVEL);
        m_modelLevel.GetTombBonus(position);
        m_modelLevel.SetTombPosition(m_modelGameCtx.CURRENT_LEVEL, 0);
    }
}
