/*
 * Sets up the game's dependency injection in a StrangeIoC MVCSContext. When the context starts,
 * the base class calls mapBindings, which fills three binders: injectionBinder with singleton
 * models, services and message signals; commandBinder with signals that run commands; and
 * mediationBinder with each view's mediator. bindSingleton ties the first group to InjectModel, a
 * singleton list of interface types, so the models and services can later be started and loaded as
 * a set rather than one by one.
 */
using strange.extensions.context.impl;

namespace strange.examples.stranger266.game
{
    /// <summary>
    /// The game's context, created by GameRoot: it binds the models and services, the signals and
    /// their commands, and the views and their mediators. GameCtrlMediator dispatches StartupSignal,
    /// whose InitGameCmd starts the services and loads the models that InjectModel lists.
    /// </summary>
    public class GameContext : MVCSContext
    {
        /// <summary>
        /// No setup happens here; the view, a MonoBehaviour, becomes the context's root, and all
        /// bindings come from mapBindings.
        /// </summary>
        public GameContext(UnityEngine.MonoBehaviour view) : base(view)
        {
        }

        protected override void mapBindings()
        {
            // Models and services are singletons. InjectModel lists their interfaces, so that
            // InitGameCmd can start every service and load every model.
            injectionBinder.Bind<InjectModel>().ToSingleton();
            // Fetched once, right after its own singleton binding, so every bindSingleton call
            // below appends to the same instance that InitGameCmd later receives by injection.
            InjectModel injectModel = injectionBinder.GetInstance<InjectModel>();
            // Each call binds the interface and records it; a model or service bound with
            // injectionBinder directly would still inject but would be left out of InjectModel's
            // list.
            bindSingleton<IGameCtxModel, GameCtxModel>(injectModel);
            bindSingleton<IPlayerModel, PlayerModel>(injectModel);
            bindSingleton<IHeroModel, HeroModel>(injectModel);
            bindSingleton<ILevelModel, LevelModel>(injectModel);
            bindSingleton<IAchievementModel, AchievementModel>(injectModel);
            bindSingleton<IAdModel, AdModel>(injectModel);
            bindSingleton<IIapStoreModel, IapStoreModel>(injectModel);
            bindSingleton<IStoreModel, StoreModel>(injectModel);
            bindSingleton<ILootModel, LootModel>(injectModel);
            bindSingleton<IMagicBagModel, MagicBagModel>(injectModel);
            bindSingleton<ISkillModel, SkillModel>(injectModel);
            bindSingleton<IMapItemModel, MapItemModel>(injectModel);
            // Bound like the models, so Start.cs and every injected holder of ISavingService share
            // one SaveInfo through SAVE_INFO.
            bindSingleton<ISavingService, SavingService>(injectModel);
            bindSingleton<IAudioService, AudioService>(injectModel);
            bindSingleton<ISystemService, SystemService>(injectModel);
            bindSingleton<ITrackService, TrackService>(injectModel);
            bindSingleton<IAdService, AdService>(injectModel);
            bindSingleton<IIapService, IapService>(injectModel);

            // Signals that run a command.
            commandBinder.Bind<StartupSignal>().To<InitGameCmd>();
            // With commandBinder, each dispatch builds a new command instance and runs it with the
            // signal's values; the signal itself becomes injectable as a singleton, which is how
            // mediators and commands obtain it to dispatch.
            commandBinder.Bind<SwitchSceneSignal>().To<SwitchSceneCmd>();
            commandBinder.Bind<EnterLevelSignal>().To<EnterLevelCmd>();
            commandBinder.Bind<FetchAdRewardSignal>().To<FetchAdRewardCmd>();
            commandBinder.Bind<HireHeroSignal>().To<HireHeroCmd>();
            commandBinder.Bind<PurchaseItemSignal>().To<PurchaseItemCmd>();
            commandBinder.Bind<CollectBagMoneySignal>().To<CollectBagMoneyCmd>();
            commandBinder.Bind<UnlockLevelSignal>().To<UnlockLevelCmd>();
            commandBinder.Bind<FindRandomMapItemSignal>().To<FindRandomMapItemCmd>();
            commandBinder.Bind<FetchTombBonusSignal>().To<FetchTombBonusCmd>();
            commandBinder.Bind<GameOverSignal>().To<GameOverCmd>();

            // Signals that only carry messages between mediators, models and map objects.
            injectionBinder.Bind<AdRewardRefreshSignal>().ToSingleton();
            // Being singletons, each of these is the same instance for every injector, so a
            // dispatch from a model reaches the listeners a mediator or map object added; with no
            // command bound, a dispatch with no listeners does nothing.
            injectionBinder.Bind<BossStatusChangeSignal>().ToSingleton();
            injectionBinder.Bind<CameraShockSignal>().ToSingleton();
            injectionBinder.Bind<CameraStatusChangeSignal>().ToSingleton();
            injectionBinder.Bind<ControlHeroSignal>().ToSingleton();
            injectionBinder.Bind<DelayCallSignal>().ToSingleton();
            injectionBinder.Bind<DistanceRefreshSignal>().ToSingleton();
            injectionBinder.Bind<GetWidgetSignal>().ToSingleton();
            injectionBinder.Bind<GoldRefreshSignal>().ToSingleton();
            injectionBinder.Bind<HeroHiredSignal>().ToSingleton();
            injectionBinder.Bind<HeroInfoChangeSignal>().ToSingleton();
            injectionBinder.Bind<HeroSelectChangeSignal>().ToSingleton();
            injectionBinder.Bind<HeroStatusChangeSignal>().ToSingleton();
            injectionBinder.Bind<LevelGoldRefreshSignal>().ToSingleton();
            injectionBinder.Bind<NewLevelUnlockSignal>().ToSingleton();
            injectionBinder.Bind<OpenBoxSignal>().ToSingleton();
            injectionBinder.Bind<PauseResumeSignal>().ToSingleton();
            injectionBinder.Bind<PopupUISignal>().ToSingleton();
            injectionBinder.Bind<QueryHeroInfoSignal>().ToSingleton();
            injectionBinder.Bind<ReturnSignal>().ToSingleton();
            injectionBinder.Bind<ReviveHeroSignal>().ToSingleton();
            injectionBinder.Bind<ShowLoadingSignal>().ToSingleton();
            injectionBinder.Bind<ShowNotifySignal>().ToSingleton();
            injectionBinder.Bind<StartLevelSignal>().ToSingleton();
            injectionBinder.Bind<SwitchSceneDoneSignal>().ToSingleton();
            injectionBinder.Bind<SystemStatusSignal>().ToSingleton();
            injectionBinder.Bind<TriggerTrapSignal>().ToSingleton();
            injectionBinder.Bind<TutorialTouchSignal>().ToSingleton();
            injectionBinder.Bind<UISwitchSignal>().ToSingleton();

            // Each view gets its mediator when it wakes.
            mediationBinder.Bind<GameCtrlView>().To<GameCtrlMediator>();
            // A view that wakes without an entry here gets no mediator; Start.cs sets m_uiEnum and
            // m_initOpened on GameCtrlView and UILoadingView while their objects are inactive, so
            // the mediators created on activation see those values.
            mediationBinder.Bind<LevelCtrlView>().To<LevelCtrlMediator>();
            mediationBinder.Bind<UIAchievementView>().To<UIAchievementMediator>();
            mediationBinder.Bind<UIAdView>().To<UIAdMediator>();
            mediationBinder.Bind<UICloseGameView>().To<UICloseGameMediator>();
            mediationBinder.Bind<UICollectView>().To<UICollectMediator>();
            mediationBinder.Bind<UICreditsView>().To<UICreditsMediator>();
            mediationBinder.Bind<UIGameExitView>().To<UIGameExitMediator>();
            mediationBinder.Bind<UIGameOverView>().To<UIGameOverMediator>();
            mediationBinder.Bind<UIGamePauseView>().To<UIGamePauseMediator>();
            mediationBinder.Bind<UIGameStartView>().To<UIGameStartMediator>();
            mediationBinder.Bind<UIHeroInfoView>().To<UIHeroInfoMediator>();
            mediationBinder.Bind<UIHudView>().To<UIHudMediator>();
            mediationBinder.Bind<UIIapStoreView>().To<UIIapStoreMediator>();
            mediationBinder.Bind<UIInGameHelpView>().To<UIInGameHelpMediator>();
            mediationBinder.Bind<UIInGameView>().To<UIInGameMediator>();
            mediationBinder.Bind<UILevelInfoView>().To<UILevelInfoMediator>();
            mediationBinder.Bind<UILoadingView>().To<UILoadingMediator>();
            mediationBinder.Bind<UIMagicBagView>().To<UIMagicBagMediator>();
            mediationBinder.Bind<UIMapView>().To<UIMapMediator>();
            mediationBinder.Bind<UINotifyView>().To<UINotifyMediator>();
            mediationBinder.Bind<UIStoreView>().To<UIStoreMediator>();
            mediationBinder.Bind<UITavernView>().To<UITavernMediator>();
            mediationBinder.Bind<UITitleView>().To<UITitleMediator>();
            mediationBinder.Bind<UITutorialView>().To<UITutorialMediator>();
        }

        /// <summary>
        /// The constraint TImpl : TInterface makes a mismatched pair a compile error; the recorded
        /// entry is the interface, not TImpl, so InjectModel holds interface types that resolve to
        /// the one singleton bound on the line below.
        /// </summary>
        private void bindSingleton<TInterface, TImpl>(InjectModel injectModel) where TImpl : TInterface
        {
            injectionBinder.Bind<TInterface>().To<TImpl>().ToSingleton();
            // Called once per interface in mapBindings, so each type appears in the list once.
            injectModel.AddInjectType(typeof(TInterface));
        }
    }
}
