/*
 * Lazy singleton that pulls four services out of the game context's injection binder on first
 * access and caches them. It gives code outside injection a static way to reach the saving, audio,
 * system and ad services. The first Instance call must come after GameRoot has built GAME_CONTEXT,
 * because Init reads it. The references are fetched only once, so later binding changes are not
 * seen.
 */
using UnityEngine;
using strange.examples.stranger266.game;

public class ServiceLnk
{
    private static ServiceLnk m_instance;

    public static ServiceLnk Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = new ServiceLnk();
                m_instance.Init();
            }
            return m_instance;
        }
    }

    private ISavingService m_savingService;
    private IAudioService m_audioService;
    private ISystemService m_systemService;
    private IAdService m_adService;

    public void Init()
    {
        GameContext gameContext = GameRoot.Instance.GAME_CONTEXT;
        m_savingService = gameContext.injectionBinder.GetInstance<ISavingService>();
        m_audioService = gameContext.injectionBinder.GetInstance<IAudioService>();
        m_systemService = gameContext.injectionBinder.GetInstance<ISystemService>();
        m_adService = gameContext.injectionBinder.GetInstance<IAdService>();
    }

    public IAudioService AUDIO_SERVICE
    {
        get{ return m_audioService; }
    }

    public ISystemService SYSTEM_SERVICE
    {
        get{ return m_systemService; }
    }

    public ISavingService SAVING_SERVICE
    {
        get{ return m_savingService; }
    }

    public IAdService AD_SERVICE
    {
        get { return m_adService; }
    }
}
