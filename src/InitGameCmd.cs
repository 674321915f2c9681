/*
 * Boots the game. It shows loading and waits through a delayed call, then initialises each service
 * listed by InjectModel and loads or creates the save. Next it feeds each listed model its data
 * and the save, sets up sound and IAP, and switches to the Title scene.
 */
using System;
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using CodeStage.AntiCheat.ObscuredTypes;

public class InitGameCmd : BaseCommand {

    [Inject]
    public InjectModel m_modelInject { get; set; }

    [Inject]
    public IIapStoreModel m_modelIAPStore { get; set; }

    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }

    [Inject]
    public ISavingService m_serviceSaving { get; set; }

    [Inject]
    public IAudioService m_serviceAudio { get; set; }

    [Inject]
    public IIapService m_serviceIap { get; set; }

    [Inject]
    public ShowLoadingSignal m_signalShowLoading { get; set; }

    [Inject]
    public DelayCallSignal m_signalDelayCall { get; set; }

    [Inject]
    public SwitchSceneSignal m_signalSwitchScene { get; set; }

    public override void Execute() {
        m_signalShowLoading.Dispatch(true, true, null);
        // Retain keeps the command alive until the delayed onCallback finishes with Release.
        Retain();
        m_signalDelayCall.Dispatch(1, null, onCallback);
    }

    void onCallback() {
        foreach (var item in m_modelInject.SERVICE_LIST) {
            // The parameterless generic GetInstance<T>() is called through reflection because the
            // types come from a runtime list.
            var serv = injectionBinder.GetType().GetMethod("GetInstance", new Type[0])
                .MakeGenericMethod(item).Invoke(injectionBinder, null) as IBaseService;
            serv.Init();
        }

        // Services are initialised before the save is loaded, and the models come after because
        // each model is handed SAVE_INFO.
        if (!m_serviceSaving.Load()) {
            m_serviceSaving.CreateNew();
            // A fresh save starts with 10 gold, hero01 and Level01 unlocked, and the bag timer set
            // to the current UTC ticks.
            var save = m_serviceSaving.SAVE_INFO;
            save.gold = 10;
            save.unlockHero.Add("hero01");
            save.unlockLevel.Add("Level01");
            save.lastCollectBagTime = DateTime.UtcNow.Ticks;
        }

        foreach (var item in m_modelInject.MODEL_LIST) {
            var m = injectionBinder.GetType().GetMethod("GetInstance", new Type[0])
                .MakeGenericMethod(item).Invoke(injectionBinder, null) as IBaseModel;
            m.LoadData();
            m.LoadSaver(m_serviceSaving.SAVE_INFO);
        }
        m_serviceAudio.SOUND_ENABLE = m_modelPlayer.IsMute() == false;
        m_serviceIap.InitIap(m_modelIAPStore);
        Release();
        m_signalSwitchScene.Dispatch(eScene.Title);
    }
}
