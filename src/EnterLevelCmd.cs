/*
 * Prepares a run by resolving the current level and hero into the game context and charging for
 * starting supplies. It then plays the entry sound, switches to the InGame scene and tracks the
 * level.
 */
using UnityEngine;

public class EnterLevelCmd : BaseCommand {

    
    [Inject]
    public IAudioService m_serviceAudio { get; set; }

    [Inject]
    public IGameCtxModel m_modelGameCtx { get; set; }

    [Inject]
    public IHeroModel m_modelHero { get; set; }

    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }

    [Inject]
    public IStoreModel m_modelStore { get; set; }

    [Inject]
    public ILevelModel m_modelLevel { get; set; }
    
    [Inject]
    public SwitchSceneSignal m_signalSwitchScene { get; set; }

    public override void Execute() {
        m_modelGameCtx.LEVEL_INFO = m_modelLevel.GetLevelInfo(m_modelGameCtx.CURRENT_LEVEL);
        m_modelGameCtx.HERO_INFO = m_modelHero.GetHeroById(m_modelGameCtx.CURRENT_HERO);
        // Supplies cost their unit price times the count, so 3 supplies at 20 gold take 60 gold.
        // With no supplies chosen, the run starts with CURRENT_SUPPLY_COUNT at 0.
        if (m_modelGameCtx.INIT_SUPPLY_COUNT > 0) {
            var price = m_modelStore.GetSupplyById(m_modelGameCtx.CURRENT_SUPPLY).m_price * m_modelGameCtx.INIT_SUPPLY_COUNT;
            m_modelPlayer.UpdateGold(-price);
            m_modelGameCtx.CURRENT_SUPPLY_COUNT = m_modelGameCtx.INIT_SUPPLY_COUNT;
        }
        else {
            m_modelGameCtx.CURRENT_SUPPLY_COUNT = 0;
        }
        m_serviceAudio.PlaySoundEffect("Sound/Se/enter_map");
        m_signalSwitchScene.Dispatch(eScene.InGame);
        m_serviceTrack.Track("EnterLevel", m_modelGameCtx.CURRENT_LEVEL, "", 0);
    }
}
