/// <summary>
/// Unlocks the level named in the LevelParam at parameter 0 when the player can pay its price. With
/// too little gold it only shows a notice. Otherwise it deducts the price, unlocks the level,
/// dispatches NewLevelUnlockSignal and tracks the event. Gold exactly equal to the price is enough.
/// </summary>
public class UnlockLevelCmd:BaseCommand
{
    [Inject]
    public IPlayerModel m_modelPlayer{get;set;}

    [Inject]
    public ILevelModel m_modelLevel{get;set;}

    [Inject]
    public ShowNotifySignal m_signalShowNotify {get;set;}

    [Inject]
    public NewLevelUnlockSignal m_signalNewLevelUnlock {get;set;}

    public override void Execute()
    {
        LevelParam param = getParam(0).ToObj<LevelParam>();

        if(m_modelPlayer.GetGold()<param.m_price)
        {
            m_signalShowNotify.Dispatch("NO MORE GOLD");
        }
        else
        {
            m_modelPlayer.UpdateGold(-param.m_price, eUI.LevelInfo);

            m_modelLevel.UnlockLevel(param.m_levelName);
            m_signalNewLevelUnlock.Dispatch();
            m_serviceTrack.Track("UnlockLevel", param.m_levelName);
        }
    }
}
