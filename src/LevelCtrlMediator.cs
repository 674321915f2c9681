/*
 * Runs a single level. Entering the scene loads the map and loot, spawns a fresh hero and resets
 * the per-level distance, income and collected items, then waits. StartLevelSignal sets m_running,
 * which gates the per-frame update and all hero control. Each running frame advances the map and
 * hero, ticks an optional game-over countdown, ends the level when the hero dies, and turns
 * forward progress into distance and gold. The other handlers spawn trap projectiles, resolve loot
 * boxes and the tomb bonus, apply skills and supplies, and handle pause, revive and game over
 * through the shared m_running, m_restSecond and m_timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelCtrlMediator:BaseMediator
{
    /// <summary>
    /// Gate for onUpdate and onControlHero; it stays false from scene entry until StartLevelSignal,
    /// and a pause or a finished game over clears it.
    /// </summary>
    bool m_running;
    /// <summary>
    /// Holds the value of m_running saved by the first pause, restored on resume.
    /// </summary>
    bool m_runningBeforePause;
    /// <summary>
    /// Seconds left in a game-over countdown; 0 means no countdown is running.
    /// </summary>
    int m_restSecond;
    /// <summary>
    /// Time left in the current countdown second; onGameOver resets it to 1 each time the count is
    /// still positive.
    /// </summary>
    float m_timer;
    /// <summary>
    /// The current level's tomb position, read once on scene entry and used later to look up the
    /// tomb bonus.
    /// </summary>
    int m_tombPos;

    [Inject]
    public IGameCtxModel m_modelGameCtx {get;set;}

    [Inject]
    public IHeroModel m_modelHero {get;set;}

    [Inject]
    public IStoreModel m_modelSupply{get;set;}

    [Inject]
    public ISkillModel m_modelSkill{get;set;}

    [Inject]
    public ILootModel m_modelLoot {get;set;}

    [Inject]
    public IMapItemModel m_modelMapItem{get;set;}

    [Inject]
    public IPlayerModel m_modelPlayer{get;set;}

    [Inject]
    public ILevelModel m_modelLevel{get;set;}

    [Inject]
    public StartLevelSignal m_signalStartLevel {get;set;}

    [Inject]
    public HeroStatusChangeSignal m_signalHeroStatusChange {get;set;}

    [Inject]
    public ControlHeroSignal m_signalControlHero {get;set;}

    [Inject]
    public TriggerTrapSignal m_signalTraggerTrap {get;set;}

    [Inject]
    public DistanceRefreshSignal m_signalDistanceRefresh {get;set;}

    [Inject]    
    public LevelGoldRefreshSignal m_signalLevelGoldRefresh {get;set;}

    [Inject]
    public QueryHeroInfoSignal m_signalQueryHeroInfo {get;set;}

    [Inject]
    public HeroInfoChangeSignal m_signalHeroInfoChange {get;set;}

    [Inject]
    public OpenBoxSignal m_signalOpenBox {get;set;}

    [Inject]
    public PauseResumeSignal m_signalPauseResume {get;set;}

    [Inject]
    public GameOverSignal m_signalGameOver{get;set;}

    [Inject]
    public CameraShockSignal m_signalCameraShock{get;set;}

    [Inject]
    public FindRandomMapItemSignal m_signalFindRandomItem{get;set;}

    [Inject]
    public CameraStatusChangeSignal m_signalCameraStatusChange{get;set;}

    [Inject]
    public FetchTombBonusSignal m_signalFetchTombBonus{get;set;}

    [Inject]
    public ReviveHeroSignal m_signalReviveHero{get;set;}

    public override void OnRegister ()
    {
        base.OnRegister ();
        // The view's map and camera are published into the shared game context so other code
        // reaches them through the model; the camera also gets the signal it reports status
        // changes on.
        LevelCtrlView viewTyped = m_view as LevelCtrlView;
        m_modelGameCtx.MAP = viewTyped.m_map;
        m_modelGameCtx.MAP_CAMERA = viewTyped.m_mapCamera;
        m_modelGameCtx.MAP_CAMERA.m_signalCameraStatusChange = m_signalCameraStatusChange;

        m_signalStartLevel.AddListener(onStartLevel);
        m_signalControlHero.AddListener(onControlHero);
        m_signalTraggerTrap.AddListener(onTriggerTrap);
        m_signalQueryHeroInfo.AddListener(onQueryHeroInfo);
        m_signalOpenBox.AddListener(onOpenBox);
        m_signalPauseResume.AddListener(onPauseResume);
        m_signalCameraShock.AddListener(onShockCamera);
        m_signalGameOver.AddListener(onGameOver);
        m_signalFetchTombBonus.AddListener(onFetchTombBonus);
        m_signalReviveHero.AddListener(onReviveHero);
    }

    public override void OnRemove ()
    {
        base.OnRemove ();
        m_signalStartLevel.RemoveListener(onStartLevel);
        m_signalControlHero.RemoveListener(onControlHero);
        m_signalTraggerTrap.RemoveListener(onTriggerTrap);
        m_signalQueryHeroInfo.RemoveListener(onQueryHeroInfo);
        m_signalOpenBox.RemoveListener(onOpenBox);
        m_signalPauseResume.RemoveListener(onPauseResume);
        m_signalCameraShock.RemoveListener(onShockCamera);
        m_signalGameOver.RemoveListener(onGameOver);
        m_signalFetchTombBonus.RemoveListener(onFetchTombBonus);
        m_signalReviveHero.RemoveListener(onReviveHero);
    }

    protected override void onEnterScene()
    {
        LevelInfo levelInfo = m_modelGameCtx.LEVEL_INFO;
        m_tombPos = m_modelLevel.GetTombPosition(m_modelGameCtx.CURRENT_LEVEL);

        // REVIVED is cleared for each new level; onReviveHero sets it.
        m_modelGameCtx.REVIVED = false;
        m_modelGameCtx.MAP.LoadLevel(levelInfo, m_modelLoot.LOOT_LIST);
        m_modelGameCtx.MAP.SetTombPos(m_tombPos);

        // Example: with m_finalBlockIndex 6 the first refresh centres on column 65 and the second
        // on (5,5).
        m_modelGameCtx.MAP.RefreshMap(5+10*m_modelGameCtx.LEVEL_INFO.m_finalBlockIndex, 0);
        m_modelGameCtx.MAP.RefreshMap(5,5);

        //create hero
        if(m_modelGameCtx.HERO)
            UnityEngine.Object.Destroy(m_modelGameCtx.HERO.gameObject);

        // Any hero left from an earlier run is destroyed first, so the context points only at the
        // new one, which is built from HERO_INFO's resource and wired to the map and the two
        // signals it reports through.
        GameObject heroGo = UnityEngine.Object.Instantiate(Resources.Load(m_modelGameCtx.HERO_INFO.m_characterRes)) as GameObject;
        m_modelGameCtx.HERO = heroGo.GetComponent<Hero>();
        m_modelGameCtx.HERO.SetHeroInfo(m_modelGameCtx.HERO_INFO);
        m_modelGameCtx.HERO.SetMap(m_modelGameCtx.MAP);
        m_modelGameCtx.HERO.m_signalHeroStatusChange = m_signalHeroStatusChange;
        m_modelGameCtx.HERO.m_signalHeroInfoChange = m_signalHeroInfoChange;

        // The per-level counters start at zero, so distance gold is paid only for progress made in
        // this run.
        m_modelGameCtx.LEVEL_DISTANCE = 0;
        m_modelGameCtx.LEVEL_INCOME = 0;
        m_modelGameCtx.LEVEL_COLLECTED_ITEMS = new HashSet<string>();

        // No countdown and no updates happen until StartLevelSignal arrives.
        m_restSecond = 0;
        m_running = false;

        // Expects a BaseBoss in the scene; it greets, and the camera light focuses on it with the
        // boss light range turned off.
        BaseBoss boss = UnityEngine.Object.FindObjectOfType<BaseBoss>();
        boss.SayHello();

        m_modelGameCtx.MAP_CAMERA.SetBossLightRange(false);
        m_modelGameCtx.MAP_CAMERA.LightFocusOn(boss.transform);

        // Random.value lies in [0,1], so each of the two in-game tracks is chosen about half the
        // time.
        if (UnityEngine.Random.value > 0.5f)
        {
            m_serviceAudio.PlayMusic("Sound/Bgm/InGame01", true, 0.6f);   
        }
        else
        {
            m_serviceAudio.PlayMusic("Sound/Bgm/InGame02", true, 0.6f);
        }
    }

    protected override void onLeaveScene()
    {
        m_modelGameCtx.MAP.CleanLevel();
    }

    protected override void onUpdate()
    {
        if(!m_running)
            return;

        float deltaTime = Time.deltaTime;
        m_modelGameCtx.MAP.UpdateMap(deltaTime);
        m_modelGameCtx.HERO.UpdateHero();

        // Countdown tick: each time a second elapses, the reduced count is re-dispatched as a game
        // over that is not a death. onGameOver resets m_timer to 1 while the count stays positive
        // and ends the level at 0. Example: a countdown of 3 dispatches 2, then 1, then 0, about
        // one second apart.
        if(m_restSecond > 0)
        {
            m_timer -= deltaTime;
            if(m_timer <= 0)
            {
                m_restSecond -= 1;

                m_signalGameOver.HERO_DIE = false;
                m_signalGameOver.Dispatch(m_restSecond, true);
            }
        }

        // Death ends the level at once with no countdown; onGameOver clears m_running, so later
        // frames return early before reaching this check.
        if(m_modelGameCtx.HERO.STATUS == eHeroStatus.death)
        {   
            m_signalGameOver.HERO_DIE = true;
            m_signalGameOver.Dispatch(0,true);
            return;
        }

        int heroX = m_modelGameCtx.HERO.X;
        int heroY = m_modelGameCtx.HERO.Y;
        // Example: a hero at column 29 gives distance 20; a column below 9 gives a negative value,
        // which never pays gold.
        int distance = heroX - 9;

        updateDistance(distance);
        m_modelGameCtx.MAP.RefreshMap(heroX,heroY);
    }

    void onPauseResume(bool pause, bool inGameUIHide)
    {
        if(pause)
        {
            // Pausing freezes Time.deltaTime and stops the update loop; resuming restores normal
            // speed and the loop only if it ran before the pause. A pause while paused (the exit
            // panel's back reopens the pause panel) keeps what the first pause saw.
            if (Time.timeScale > 0)
            {
                m_runningBeforePause = m_running;
            }
            Time.timeScale = 0;
            m_running = false;
        }
        else
        {
            Time.timeScale = 1.0f;
            m_running = m_runningBeforePause;
        }
    }

    void onReviveHero()
    {
        // Any static object on the hero's cell is marked not alive before the hero is revived.
        StaticObject obj = m_modelGameCtx.MAP.GetStaticObject(m_modelGameCtx.HERO.X, m_modelGameCtx.HERO.Y);
        if(obj!=null)
        {
            obj.ALIVE = false;
        }

        m_modelGameCtx.HERO.Revive();
        m_signalHeroInfoChange.Dispatch();

        // The boss cooldown is cleared and the income is re-sent, then the loop resumes without
        // waiting for StartLevelSignal.
        UnityEngine.Object.FindObjectOfType<BaseBoss>().ClearCooldown();

        m_signalLevelGoldRefresh.Dispatch(m_modelGameCtx.LEVEL_INCOME);

        m_modelGameCtx.REVIVED = true;
        m_running = true;
    }

    void onGameOver(int restSecond, bool showGameOverUI)
    {
        // A positive count starts or continues the countdown that onUpdate ticks. Zero or less
        // ends the level, restores normal time speed in case the game was paused, and shows the
        // game-over popup only when asked to.
        if (restSecond > 0)
        {
            m_restSecond = restSecond;
            m_timer = 1;
        }
        else
        {
            Time.timeScale = 1.0f;
            m_running = false;

            if(showGameOverUI)
            {
                m_signalPopupUI.Dispatch(eUI.GameOver, null);
            }
        }
    }

    void onStartLevel()
    {
        // The camera starts following the hero only when the level actually starts.
        m_modelGameCtx.MAP_CAMERA.FollowHero(m_modelGameCtx.HERO.transform);
        m_running = true;
    }

    void onControlHero(eControlHero controlHero, eDirection dir)
    {
        // Input is dropped before the start, while paused and after game over.
        if(!m_running)
            return;

        switch(controlHero)
        {
        case eControlHero.move:
            m_modelGameCtx.HERO.SetMoveDirection(dir);
            break;

        case eControlHero.useSkill:
            useSkill();
            break;

        case eControlHero.useSupply:
            useSupply();
            break;
        }
    }

    void onQueryHeroInfo()
    {
        // Answers the query by writing into the signal's own fields, which the dispatcher can read
        // once Dispatch returns; IS_MAX_HP is true when HP is at or above the hero's initial HP.
        m_signalQueryHeroInfo.HP = m_modelGameCtx.HERO.HP;
        m_signalQueryHeroInfo.IS_MAX_HP = (m_modelGameCtx.HERO.HP >= m_modelGameCtx.HERO_INFO.m_initHP);
        m_signalQueryHeroInfo.IN_FAST_MOVING = m_modelGameCtx.HERO.IN_FAST_MOVING;
        m_signalQueryHeroInfo.INVINCIBLE = m_modelGameCtx.HERO.INVINCIBLE;
    }

    void updateDistance(int distance)
    {
        int d = distance;
        // Distance is capped at (m_finalBlockIndex-1)*10, for example 50 when the index is 6; the
        // achievement panel shows the same full distance.
        int maxd = (m_modelGameCtx.LEVEL_INFO.m_finalBlockIndex-1)*10;
        if(d > maxd)
        {
            d = maxd;
        }

        // Gold is paid only for new ground: with a best of 20 and a d of 23, income rises by 3 and
        // the best becomes 23, while moving back to 18 pays nothing and keeps 20. The signal
        // carries both the current and the best distance.
        if (d > m_modelGameCtx.LEVEL_DISTANCE)
        {
            updateGold(d - m_modelGameCtx.LEVEL_DISTANCE);
            m_modelGameCtx.LEVEL_DISTANCE = d;
        }

        m_signalDistanceRefresh.Dispatch(d, m_modelGameCtx.LEVEL_DISTANCE);
    }

    void updateGold(int incCount)
    {
        // LEVEL_INCOME adds up distance gold, coin boxes and the tomb bonus, and each change is
        // re-sent for display.
        m_modelGameCtx.LEVEL_INCOME += incCount;
        m_signalLevelGoldRefresh.Dispatch(m_modelGameCtx.LEVEL_INCOME);
    }

    void onTriggerTrap(eTrapType trapType, TrapInfo trapInfo)
    {
        if(trapType == eTrapType.Arrow)
        {
            string trapResName = null;

            // The arrow resource is named for the direction opposite to the trap's m_direction.
            switch(trapInfo.m_direction)
            {
            case eDirection.left:
                trapResName = "ArrowToRight";
                break;

            case eDirection.right:
                trapResName = "ArrowToLeft";
                break;

            case eDirection.up:
                trapResName = "ArrowToDown";
                break;

            case eDirection.down:
                trapResName = "ArrowToUp";
                break;
            }

            GameObject obj = GameObjectPool.Instance.CreateGO("Map/MoveObject/"+trapResName, m_modelGameCtx.MAP.transform);
            Arrow arrow = obj.GetComponent<Arrow>();
            arrow.SetParam(trapInfo.m_position);

            m_modelGameCtx.MAP.AddMoveObject(arrow);
            m_serviceAudio.PlaySoundEffect("Sound/Se/loose_arrow");
        }
        else if(trapType == eTrapType.OctWaterBullet)
        {
            // Eight water bullets start 0.8 above the trap, one for each direction value from 1 to
            // 8.
            Vector2 pos = new Vector2(trapInfo.m_position.x, trapInfo.m_position.y+0.8f);

            for(int i=0;i<8;i++)
            {
                GameObject obj = GameObjectPool.Instance.CreateGO("Map/MoveObject/Bullet-Water", m_modelGameCtx.MAP.transform);

                Bullet bullet = obj.GetComponent<Bullet>();
                bullet.SetParam(pos, (eDirection)(i+1));

                m_modelGameCtx.MAP.AddMoveObject(bullet);
            }
        }
        else if(trapType == eTrapType.Bat)
        {
            GameObject obj = GameObjectPool.Instance.CreateGO("Map/MoveObject/Bat", m_modelGameCtx.MAP.transform);

            Bat bat = obj.GetComponent<Bat>();
            // The bat takes the trap's position and its path.
            bat.SetParam(new Vector2(trapInfo.m_position.x, trapInfo.m_position.y), trapInfo.m_path);

            m_modelGameCtx.MAP.AddMoveObject(bat);
        }
    }

    void useSkill()
    {
        SkillInfo info = m_modelSkill.GetSkill(m_modelGameCtx.HERO_INFO.m_skill);

        // Each listed skill type applies the skill's m_param to the camera or the hero; UseSkill
        // and the sound follow for any type, including one not listed.
        switch(info.m_skillType)
        {
        case eHeroSkill.expandLight:
            m_modelGameCtx.MAP_CAMERA.ExpandRange(info.m_param);
            break;

        case eHeroSkill.speedupMove:
            m_modelGameCtx.HERO.SpeedupMoving(info.m_param);
            break;

        case eHeroSkill.invincible:
            m_modelGameCtx.HERO.Invincible(info.m_param);
            break;
        }

        m_modelGameCtx.HERO.UseSkill();
        m_serviceAudio.PlaySoundEffect("Sound/Se/use_hero_skill");
    }

    void useSupply()
    {
        SupplyInfo info = m_modelSupply.GetSupplyById(m_modelGameCtx.CURRENT_SUPPLY);

        // Supply effects mirror the skills, plus an hp type that adds m_param through UpdateHP.
        switch(info.m_type)
        {
        case eSupplyType.hp:
            m_modelGameCtx.HERO.UpdateHP(info.m_param);
            break;

        case eSupplyType.expandLight:
            m_modelGameCtx.MAP_CAMERA.ExpandRange(info.m_param);
            break;

        case eSupplyType.speedupMove:
            m_modelGameCtx.HERO.SpeedupMoving(info.m_param);
            break;

        case eSupplyType.invincible:
            m_modelGameCtx.HERO.Invincible(info.m_param);
            break;
        }
    }

    void onFetchTombBonus(Vector2i pos)
    {
        // The bonus is looked up by the tomb position stored on scene entry; the fetched position
        // only places the effect.
        int finalIncCount = m_modelLevel.GetTombBonus(m_tombPos);
        ItemIncEffect e1 = m_modelGameCtx.MAP.AddEffect("Map/MapEffect/CoinIncEffect2", pos.x, pos.y) as ItemIncEffect;
        e1.SetCount(finalIncCount);
        updateGold(finalIncCount);
        m_serviceAudio.PlaySoundEffect("Sound/Se/coin");
    }

    void onShockCamera()
    {
        m_modelGameCtx.MAP_CAMERA.Shock();
    }

    void onOpenBox(eLootType type, Vector2i position)
    {
        LootInfo lootInfo = m_modelLoot.GetLootInfo(type);
        // The three weights line up with the branches below: index 0 gives coins, 1 hearts and 2 a
        // collection item. Once the level's collection is done, the collection weight is 0.
        int collectWeight = m_modelMapItem.IsLevelCollectDone(m_modelGameCtx.CURRENT_LEVEL) ? 0:lootInfo.collectionWeight;
        
        List<int> weights = new List<int>();
        weights.Add(lootInfo.coinWeight);
        weights.Add(lootInfo.heartWeight);
        weights.Add(collectWeight);

        int finalIndex = GameUtils.GetRandomIndexByWeights(weights);

        if(finalIndex == 0)
        {
            // IS_COLLECTION is left on the signal so the dispatcher can read it after Dispatch
            // returns.
            m_signalOpenBox.IS_COLLECTION = false;
            ItemIncEffect e1 = m_modelGameCtx.MAP.AddEffect("Map/MapEffect/CoinIncEffect", position.x, position.y) as ItemIncEffect;
            e1.SetCount(lootInfo.coinCount);

            m_modelGameCtx.HERO.PlayGetCoinEffect();
            updateGold(lootInfo.coinCount);

            m_serviceAudio.PlaySoundEffect("Sound/Se/coin");
        }
        else if(finalIndex == 1)
        {
            m_signalOpenBox.IS_COLLECTION = false;
            ItemIncEffect e2 = m_modelGameCtx.MAP.AddEffect("Map/MapEffect/HeartIncEffect", position.x, position.y) as ItemIncEffect;

            int incValue = lootInfo.heartCount;

            e2.SetCount(incValue);
            m_modelGameCtx.HERO.UpdateHP(incValue);
            m_serviceAudio.PlaySoundEffect("Sound/Se/add_hp");
        }
        else if(finalIndex == 2)
        {
            m_signalOpenBox.IS_COLLECTION = true;

            // The handler of this signal leaves the chosen id in MAP_ITEM_ID, which is read right
            // after the dispatch and added to the level's set, where a duplicate id is ignored.
            m_signalFindRandomItem.Dispatch(m_modelGameCtx.CURRENT_LEVEL);

            MapItemInfo item = m_modelMapItem.GetMapItemById(m_signalFindRandomItem.MAP_ITEM_ID);
            m_modelGameCtx.LEVEL_COLLECTED_ITEMS.Add(m_signalFindRandomItem.MAP_ITEM_ID);

            CollectionFindEffect e3 = m_modelGameCtx.MAP.AddEffect("Map/MapEffect/ItemIncEffect", position.x, position.y) as CollectionFindEffect;
            e3.SetCollectionSprite(item.icon);
        }
    }
}
