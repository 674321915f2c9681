// A level plays on the stand-in (generation, hero, hazards, loot, tomb, skill and supplies, boss, game over).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    GameObject m_hud, m_start, m_over, m_pause, m_exit, m_help;
    bool m_started;
    static IGameCtxModel ctx => TestGame.Get<IGameCtxModel>();
    static ILevelModel levels => TestGame.Get<ILevelModel>();
    static Hero hero => ctx.HERO;
    static int gold => TestGame.Get<IPlayerModel>().GetGold();
    static string text(GameObject panel, string name) => TestGame.Find(panel, name).GetComponent<Text>().text;
    static bool shown(GameObject panel, string name) => TestGame.Find(panel, name).activeInHierarchy;
    /// <summary>
    /// Seconds become frames at a fixed 30 per second with a 1/30 step, so run(1.2f) advances 36
    /// frames; the int cast drops any fraction of a frame.
    /// </summary>
    static void run(float seconds) => TestGame.Frames((int)(seconds * 30), 1f / 30);
    /// <summary>
    /// The frame budget is seconds times 30, so the default of 20 seconds allows 600 frames of
    /// fixed 1/30 steps for the condition to become true.
    /// </summary>
    static void until(Func<bool> done, float seconds = 20) => TestGame.RunUntil(done, (int)(seconds * 30), 1f / 30);
    static BaseMapObject find<T>() where T : BaseMapObject => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// Strips Unity's "(Clone)" suffix so cell names compare directly with the names in block
    /// layouts, and an empty cell reads as "". For a block that is not loaded, GetStaticObject
    /// throws KeyNotFoundException, so this throws too.
    /// </summary>
    static string at(int x, int y) { var so = ctx.MAP.GetStaticObject(x, y); return so ? so.name.Replace("(Clone)", "") : ""; }

    /// <summary>Boots with a fixed seed and gives the level's settings; calm leaves out its random traps and boxes.</summary>
    static LevelInfo boot(string level = "Level01", bool calm = false)
    {
        // Reseeding Unity's random right after Boot makes the generated traps, boxes and tomb row
        // repeat from run to run.
        TestGame.Boot();
        UnityEngine.Random.InitState(5);
        var info = levels.GetLevelInfo(level);
        // Both the minimum and the maximum are zeroed, so the count drawn for each block can only
        // be zero. The returned info is edited by callers before enter, and the generation tests
        // expect those edits to show in the built map.
        if (calm)
            info.m_minTrapCount = info.m_maxTrapCount = info.m_minBoxCount = info.m_maxBoxCount = 0;
        return info;
    }

    /// <summary>Puts a static object ("Spike@6,5") into the start block, as a level designer would.</summary>
    static void place(string spec)
    {
        // "Spike@6,5" splits on '@' and ',' into ["Spike","6","5"], and the index is y*10+x, here
        // 5*10+6 = 56 in the ten-wide start block. The write goes into the MapBlock that
        // Resources.Load returns, which the map later built by enter reads.
        var p = spec.Split('@', ',');
        Resources.Load<MapBlock>("Map/MapBlock/Start01").m_staticObjects[int.Parse(p[2]) * 10 + int.Parse(p[1])] = p[0];
    }

    /// <summary>The level scene as it holds it (LevelCtrl with Map and MapCamera, the in-game panels), then EnterLevelSignal.</summary>
    void enter(string level = "Level01", string heroId = "hero01", params string[] placed)
    {
        // Empty specs are skipped because the hazard test passes "" for a case that places
        // nothing.
        foreach (var spec in placed.Where(p => p != ""))
            place(spec);
        var lv = new GameObject("LevelCtrl");
        // Unity defers Awake on an inactive object until it is activated, so LevelCtrlView starts
        // only after m_map and m_mapCamera are assigned.
        lv.SetActive(false);
        var map = new GameObject("Map").AddComponent<Map>();
        map.transform.SetParent(lv.transform, false);
        var cam = new GameObject("MapCamera").AddComponent<MapCamera>();
        cam.transform.SetParent(lv.transform, false);
        cam.m_lightMask = TestGame.Widget(cam.gameObject, "LightMask:SpriteRenderer").GetComponent<SpriteRenderer>();
        cam.m_flashMask = TestGame.Widget(cam.gameObject, "FlashMask").transform;
        lv.AddComponent<AutoContainer>();
        var view = lv.AddComponent<LevelCtrlView>();
        view.m_uiEnum = eUI.LevelCtrl;
        view.m_map = map;
        view.m_mapCamera = cam;
        lv.SetActive(true);
        // Each panel is built from named children. The HUD, game-over, pause, exit and help panels
        // are rebuilt on every enter, so tests read the panels of the current run.
        m_start = TestGame.Panel<UIGameStartView>(eUI.GameStart, "Pic1", "Pic2", "Pic3", "PicGo");
        m_hud = TestGame.Panel<UIInGameView>(eUI.InGame, "btnLeft", "btnRight", "btnUp", "btnDown", "btnSkill", "btnUseSupply",
            "btnPause", "DPadContent", "SkillPadContent", "HPPadContent", "ScorePadContent", "BossPadContent", "PPadContent",
            "hintForward", "iconSkill", "maskSkillCooldown:Image", "iconSupply", "txtSupplyCnt", "txtDistance", "txtGold",
            "BossHP:Image", "iconBoss", "ProgressBarBg", "progressBar:Image", "txtCountDown", "EffectBossBoost:UIAnimatorPlayer");
        m_hud.GetComponent<UIInGameView>().mapCamera = cam;
        m_over = TestGame.Panel<UIGameOverView>(eUI.GameOver, "Hero:UIAnimatorPlayer", "btnHome", "btn1up", "txtDistance",
            "txtIncome", "txtGold", "itemCollect1:Image", "itemCollect2:Image", "itemCollect3:Image");
        m_pause = TestGame.Panel<UIGamePauseView>(eUI.GamePause, "btnBack", "btnHome");
        m_exit = TestGame.Panel<UIGameExitView>(eUI.GameExit, "btnBack", "btnExit", "BossPic:Image", "txtDistance", "txtIncome", "txtGold");
        m_help = TestGame.Panel<UIInGameHelpView>(eUI.InGameHelp, "Mask", "btnClose", "btnLeft", "btnRight", "content", "imgHelp");
        m_started = false;
        // This listener is what play waits on. StartLevelSignal fires only after the boss's hello
        // and the countdown, not when loading ends.
        TestGame.Get<StartLevelSignal>().AddListener(() => m_started = true);
        ctx.CURRENT_LEVEL = level;
        ctx.CURRENT_HERO = heroId;
        TestGame.Get<EnterLevelSignal>().Dispatch();
        // Returns once the scene is InGame and loading has finished. The level is not running yet
        // at this point.
        until(() => ctx.CURRENT_SCENE == eScene.InGame && !ctx.IN_LOADING);
    }

    /// <summary>Enters and waits through the boss's hello and the countdown until the level runs.</summary>
    void play(string level = "Level01", string heroId = "hero01", params string[] placed)
    {
        enter(level, heroId, placed);
        until(() => m_started);
    }

    /// <summary>
    /// The hero is at rest when its drawn position equals its tile times 140 on both axes within
    /// 0.01. For example, tile (6,5) must sit at (840,700). Otherwise the hero is still between
    /// tiles.
    /// </summary>
    static bool atRest => Mathf.Abs(hero.transform.localPosition.x - hero.X * 140f) < 0.01f && Mathf.Abs(hero.transform.localPosition.y - hero.Y * 140f) < 0.01f;

    /// <summary>Holds a D-pad button until done (or for the seconds), lets go, and waits until the hero stands on a tile.</summary>
    void hold(string button, Func<bool> done, float seconds = 40)
    {
        var btn = TestGame.Find(m_hud, button);
        // The press is held for 0.1 s (3 frames) before the condition is first checked. So
        // hold(button, null, 0) still gives exactly one step.
        EventSystem.PointerDown(btn);
        run(0.1f);
        if (done == null)
            run(seconds);
        else
            until(done, seconds);
        // After release, waiting up to 4 s for atRest means the next assertion reads a settled
        // tile rather than one mid-move.
        EventSystem.PointerUp(btn);
        until(() => atRest, 4);
    }

    /// <summary>
    /// Walking ends on the frame the hero reaches the target tile, within the default 40-second
    /// budget.
    /// </summary>
    void walk(string button, int x, int y) => hold(button, () => hero.X == x && hero.Y == y);

    [Fact]
    public void TheBossSaysHelloTheCameraFlashLeadsToTheCountdownAndTheLevelStarts()
    {
        boot();
        enter();
        var boss = UnityEngine.Object.FindObjectOfType<BaseBoss>();
        // At entry the camera is centred on the boss, compared to one decimal place.
        Assert.Equal(boss.transform.position.x, ctx.MAP_CAMERA.transform.localPosition.x, 1);
        Assert.False(boss.helloPop.gameObject.activeSelf);
        run(1.2f);
        Assert.True(boss.helloPop.gameObject.activeSelf);
        var status = new List<eCameraStatus>();
        // The listener is added after the hello, so it records only the status changes that lead
        // into the countdown.
        TestGame.Get<CameraStatusChangeSignal>().AddListener(s => status.Add(s));
        var pics = new List<string>();
        var camX = new List<float>();
        // Right is pressed during the intro and never released. The last assertion still expects
        // the hero on its start tile (5,5), so input before the start does not move it.
        EventSystem.PointerDown(TestGame.Find(m_hud, "btnRight"));
        until(() =>
        {
            camX.Add(ctx.MAP_CAMERA.transform.localPosition.x);
            foreach (var pic in new[] { "Pic3", "Pic2", "Pic1", "PicGo" })
                if (shown(m_start, pic) && !pics.Contains(pic))
                {
                    // Each countdown picture must first appear while exactly one camera status
                    // change, Approching, has been seen.
                    Assert.Equal(new[] { eCameraStatus.Approching }, status);
                    pics.Add(pic);
                }
            return m_started;
        });
        Assert.Equal(new[] { "Pic3", "Pic2", "Pic1", "PicGo" }, pics);
        // At some sampled frame the camera lies between 800 and 1200 units left of the boss while
        // it approaches the hero.
        Assert.Contains(camX, x => x < boss.transform.position.x - 800 && x > boss.transform.position.x - 1200);
        Assert.False(m_start.activeSelf);
        Assert.True(m_hud.activeSelf);
        run(1);
        Assert.Equal((5, 5), (hero.X, hero.Y));
    }

    [Fact]
    public void EnteringBuildsTheStartWeightedAndFinalBlocksWithTrapsInEmptyCellsAndTheTombWhereTheHeroDied()
    {
        var info = boot();
        // With weights {0,1,0}, every middle block must use layout 1.
        info.m_blockWeights = new List<int> { 0, 1, 0 };
        // Every cell except column 3 (i % 10 == 3) becomes Rock. This leaves 11 free cells per
        // block, which are the only places for random traps, boxes and the tomb.
        for (int i = 0; i < 110; i++)
            info.m_usedMapBlocks[1].m_staticObjects[i] = i % 10 == 3 ? "" : "Rock";
        levels.SetTombPosition("Level01", 34);
        enter();
        var random = info.m_traps.Concat(TestGame.Get<ILootModel>().LOOT_LIST.Select(l => l.m_boxRes)).ToList();
        var tombs = new List<(int, int)>();
        for (int y = 0; y < 11; y++)
            for (int x = 0; x < 10; x++)
            {
                // The start block fills columns 0-9, the final block fills 50-59, and every cell
                // past the final block reads Rock.
                Assert.Equal(info.m_startBlock.m_staticObjects[y * 10 + x], at(x, y));
                Assert.Equal(info.m_finalBlock.m_staticObjects[y * 10 + x], at(50 + x, y));
                Assert.Equal("Rock", at(60 + x, y));
            }
        foreach (int block in new[] { 1, 4 })
        {
            int added = 0;
            for (int y = 0; y < 11; y++)
                for (int x = 0; x < 10; x++)
                {
                    string cell = at(block * 10 + x, y), layout = info.m_usedMapBlocks[1].m_staticObjects[y * 10 + x];
                    // Layout cells must match exactly. A free cell holds either the tomb or a
                    // random object drawn from the trap list or the loot box resources. Only
                    // random objects count toward the per-block range.
                    if (layout != "")
                        Assert.Equal(layout, cell);
                    else if (cell == "Tomb")
                        tombs.Add((block * 10 + x, y));
                    else if (cell != "")
                    {
                        Assert.Contains(cell, random);
                        added++;
                    }
                }
            Assert.InRange(added, info.m_minTrapCount + info.m_minBoxCount, info.m_maxTrapCount + info.m_maxBoxCount);
        }
        // Column 3 is the only free column, so the single tomb found in blocks 1 and 4 lands at x
        // 43, in block 4.
        Assert.Equal(43, Assert.Single(tombs).Item1);
        var boss = UnityEngine.Object.FindObjectOfType<BaseBoss>();
        Assert.IsType<Minotaur>(boss);
        // The Minotaur stands at the centre of the final block, columns 50-59.
        Assert.Equal((55, 5), (boss.X, boss.Y));
        Assert.Equal((5, 5), (hero.X, hero.Y));
    }

    [Fact]
    public void TheDPadMovesTheHeroTileByTileWithinRocksAndEdgesPaysEachNewMetreOnceAndFarBlocksComeBackTheSame()
    {
        var info = boot();
        // The only trap is "Indicator" and no boxes are placed, so the only box near the hero is
        // the one placed at (6,3).
        info.m_traps = new List<string> { "Indicator" };
        info.m_trapWeights = new List<int> { 1 };
        info.m_minBoxCount = info.m_maxBoxCount = 0;
        play(placed: "MonsterBox01@6,3");
        // Serializes a block's 110 cells row by row as comma-joined names. This lets a rebuilt
        // block be compared with its first build.
        Func<int, string> block = b => string.Join(",", Enumerable.Range(0, 110).Select(i => at(b * 10 + i % 10, i / 10)));
        string start = block(0), layout = block(1);
        hold("btnRight", null, 0);
        Assert.Equal((6, 5), (hero.X, hero.Y));
        // Four seconds of holding left stop the hero at x 1 rather than at the edge.
        hold("btnLeft", null, 4);
        Assert.Equal((1, 5, ""), (hero.X, hero.Y, at(6, 3)));
        hold("btnDown", null, 4);
        Assert.Equal((1, 0), (hero.X, hero.Y));
        walk("btnRight", 12, 0);
        // Income pays one per column newly reached past the start block. Reaching x 12 pays 3, and
        // the HUD shows the same 3 as gold and as "3m".
        Assert.Equal((3, "3", "3m"), (ctx.LEVEL_INCOME, text(m_hud, "txtGold"), text(m_hud, "txtDistance")));
        walk("btnLeft", 10, 0);
        // Going back over columns already reached pays nothing.
        Assert.Equal(3, ctx.LEVEL_INCOME);
        walk("btnRight", 31, 0);
        // From 12 to 31 is 19 new columns, so income goes from 3 to 22.
        Assert.Equal(22, ctx.LEVEL_INCOME);
        // At x 31, block 1 (columns 10-19) has been unloaded, so reading its cells throws.
        Assert.Throws<KeyNotFoundException>(() => ctx.MAP.GetStaticObject(10, 0));
        walk("btnLeft", 29, 0);
        // Walking back reloads block 1 with the same cells as its first build and pays nothing
        // more.
        Assert.Equal((layout, 22), (block(1), ctx.LEVEL_INCOME));
        walk("btnLeft", 19, 0);
        Assert.Equal(start, block(0));
        Assert.True(((BaseMonsterBox)ctx.MAP.GetStaticObject(6, 3)).m_boxSprite.enabled);
        // Each loaded block instance holds exactly 60 static objects placed below 0 or above 1400
        // units.
        Assert.All(ctx.MAP.GetComponentsInChildren<MapBlockInst>(), b =>
            Assert.Equal(60, b.GetComponentsInChildren<StaticObject>().Count(s => s.transform.localPosition.y < 0 || s.transform.localPosition.y > 1400)));
    }

    [Fact]
    public void SpikesArrowsWaterBulletsBatsAndRocksHurtThenProtectAPitfallKillsAndMedusasLightFreezes()
    {
        // Each case gives the objects to place, the column to walk to and a finder for the hazard
        // that moves onto the hero. The bat case stacks two monster boxes.
        var cases = new (string, int, Func<BaseMapObject>)[] { ("Spike@6,5", 6, find<Spike>), ("ArrowTrapRight@6,5", 5, find<Arrow>),
            ("WaterBullet@5,4", 5, find<Bullet>), ("MonsterBox01@6,5;MonsterBox01@6,6", 5, find<Bat>), (null, 9, find<Rockfall>) };
        foreach (var (placed, x, mover) in cases)
        {
            boot(calm: true);
            // A null spec becomes [""], which enter skips, so the rockfall case places nothing.
            play(placed: (placed ?? "").Split(';'));
            // Cases at column 5 keep the hero on its start tile and wait for the hazard to reach
            // it.
            if (x > 5)
                walk("btnRight", x, 5);
            BaseMapObject seen = null;
            // The first hazard found is kept. The wait ends only after it exists and HP has
            // dropped below 3.
            until(() => (seen = seen ?? mover()) != null && hero.HP < 3);
            Assert.Equal(2, hero.HP);
            Assert.True(hero.INVINCIBLE);
            run(1);
            // During the invincible second after a hit, further contact costs no HP, and
            // invincibility ends within one more second.
            Assert.Equal(2, hero.HP);
            until(() => !hero.INVINCIBLE, 1);
        }
        boot(calm: true);
        play(placed: "Pitfall@6,5");
        walk("btnRight", 6, 5);
        until(() => hero.STATUS == eHeroStatus.death && m_over.activeSelf, 5);
        // A pitfall kills without taking HP.
        Assert.Equal(3, hero.HP);

        boot("Level02", calm: true);
        play("Level02");
        walk("btnRight", 9, 5);
        until(() => hero.STATUS == eHeroStatus.frozen);
        // While frozen by Medusa at column 9, holding left for 2.5 s does not move the hero.
        hold("btnLeft", null, 2.5f);
        Assert.Equal((9, 5, eHeroStatus.frozen), (hero.X, hero.Y, hero.STATUS));
        run(1);
        walk("btnLeft", 8, 5);
        // Walking out of the light afterwards costs no HP.
        Assert.Equal(3, hero.HP);
        walk("btnRight", 9, 5);
        until(() => find<MedusaLight>() != null);
        run(1.3f);
        hero.UpdateHP(-3);
        var dying = new List<eHeroStatus>();
        // Every status is recorded each frame until death. A death that comes during Medusa's
        // light must never pass through frozen.
        until(() => { dying.Add(hero.STATUS); return hero.STATUS == eHeroStatus.death; }, 2);
        Assert.DoesNotContain(eHeroStatus.frozen, dying);

        boot("Level02", calm: true);
        play("Level02");
        walk("btnRight", 9, 5);
        until(() => hero.STATUS == eHeroStatus.frozen);
        hero.UpdateHP(-3);
        // Killing a frozen hero leaves it dead 3.5 s later, when the freeze would have ended.
        run(3.5f);
        Assert.Equal(eHeroStatus.death, hero.STATUS);
    }

    [Fact]
    public void ALootBoxGivesCoinsAHeartOrAnItemByItsWeightsAndTheTombPaysItsBonusOnce()
    {
        boot(calm: true);
        // Tomb position 1 puts the tomb in column 10, the first column of block 1, on a row the
        // test finds afterwards.
        levels.SetTombPosition("Level01", 1);
        play(placed: new[] { "LootBoxCommon@6,5", "LootBoxCommon@7,5", "LootBoxCommon@8,5", "LootBoxCommon@9,5" });
        var loot = TestGame.Get<ILootModel>().GetLootInfo(eLootType.common);
        // open sets the three loot weights, walks onto the box at column x and gives 0.5 s for the
        // box to pay out.
        void open(int x, int coins, int heart, int item) { (loot.coinWeight, loot.heartWeight, loot.collectionWeight) = (coins, heart, item); walk("btnRight", x, 5); run(0.5f); }
        open(6, 1, 0, 0);
        // Columns below 10 pay no distance, so the income of 5 comes from the coins alone.
        Assert.Equal((5, 3), (ctx.LEVEL_INCOME, hero.HP));
        hero.UpdateHP(-1);
        open(7, 0, 1, 0);
        // With only the heart weight, the heart restores the lost HP and adds no coins.
        Assert.Equal((5, 3), (ctx.LEVEL_INCOME, hero.HP));
        open(8, 0, 0, 1);
        string item = Assert.Single(ctx.LEVEL_COLLECTED_ITEMS);
        Assert.Equal("Level01", TestGame.Get<IMapItemModel>().GetMapItemById(item).level);
        foreach (var info in TestGame.Get<IMapItemModel>().GetMapItemsByLevel("Level01"))
            TestGame.Get<IMapItemModel>().UnlockItem(info.id);
        open(9, 1, 0, 1000);
        // With every Level01 item unlocked, an item weight of 1000 against a coin weight of 1
        // still yields 5 coins and no second item. Unlocked items are not offered again.
        Assert.Equal((10, 1), (ctx.LEVEL_INCOME, ctx.LEVEL_COLLECTED_ITEMS.Count));

        int row = Enumerable.Range(0, 11).Single(y => at(10, y) == "Tomb");
        walk("btnRight", 10, 5);
        if (row != 5)
            walk(row > 5 ? "btnUp" : "btnDown", 10, row);
        run(1);
        // Income reaches 16: 10 from boxes, 1 for column 10 and 5 from the tomb. Collecting the
        // tomb resets its position to 0.
        Assert.Equal((16, 0), (ctx.LEVEL_INCOME, levels.GetTombPosition("Level01")));
        walk("btnLeft", 9, row);
        walk("btnRight", 10, row);
        // Stepping onto the tomb again pays nothing.
        Assert.Equal(16, ctx.LEVEL_INCOME);
        Assert.Equal((5, 10000, true), (levels.GetTombBonus(-1), levels.GetTombBonus(1300), TestGame.Get<IMapItemModel>().IsLevelCollectDone("Level03")));
    }

    [Fact]
    public void TheSkillAndEachSupplyActAndASupplyIsRefusedWhileItsEffectLasts()
    {
        boot(calm: true);
        // Gold 100 and two potions are set before play.
        TestGame.Get<IPlayerModel>().UpdateGold(100);
        (ctx.CURRENT_SUPPLY, ctx.INIT_SUPPLY_COUNT) = ("potion", 2);
        play();
        Assert.True(shown(m_hud, "btnUseSupply"));
        TestGame.Click(m_hud, "btnSkill");
        // The skill widens the camera view and disables its own button.
        Assert.True(ctx.MAP_CAMERA.IN_EXPANDING);
        Assert.False(TestGame.Find(m_hud, "btnSkill").GetComponent<Button>().interactable);
        // use switches the current supply, clicks the button and checks the count that remains.
        void use(string supply, int count) { ctx.CURRENT_SUPPLY = supply; TestGame.Click(m_hud, "btnUseSupply"); Assert.Equal(count, ctx.CURRENT_SUPPLY_COUNT); }
        // At full HP the potion is refused and the count stays 2.
        use("potion", 2);
        hero.UpdateHP(-1);
        use("potion", 1);
        Assert.Equal((3, "1"), (hero.HP, text(m_hud, "txtSupplyCnt")));
        ctx.CURRENT_SUPPLY_COUNT = 2;
        // The torch is refused while the skill's widening is still running. After it ends, one
        // torch is spent and the widening starts again.
        use("torch", 2);
        until(() => !ctx.MAP_CAMERA.IN_EXPANDING, 6);
        use("torch", 1);
        Assert.True(ctx.MAP_CAMERA.IN_EXPANDING);
        // A second torch during its own widening is refused.
        use("torch", 1);
        foreach (var (supply, active) in new (string, Func<bool>)[] { ("boots", () => hero.IN_FAST_MOVING), ("shield", () => hero.INVINCIBLE) })
        {
            ctx.CURRENT_SUPPLY_COUNT = 2;
            Assert.False(active());
            // Boots and shield each spend one and turn their effect on. A second use while the
            // effect lasts is refused, so the count stays 1.
            use(supply, 1);
            Assert.True(active());
            use(supply, 1);
        }
    }

    [Fact]
    public void MeetingTheBossStartsTheCountdownWhoseEndSettlesTheRunAsANewRecord()
    {
        boot(calm: true);
        play();
        var boss = UnityEngine.Object.FindObjectOfType<BaseBoss>();
        boss.coolDownTime = 1000;
        hold("btnRight", () => boss.byePop.gameObject.activeSelf);
        // The hero stops at 54, one tile short of the boss at (55,5), when the boss says goodbye.
        Assert.Equal((54, 5), (hero.X, hero.Y));
        var seconds = new List<string>();
        // Each distinct countdown text is collected, and the HUD must count 10 down to 1 before
        // the game-over panel appears within 15 s.
        until(() =>
        {
            if (shown(m_hud, "txtCountDown") && !seconds.Contains(text(m_hud, "txtCountDown")))
                seconds.Add(text(m_hud, "txtCountDown"));
            return m_over.activeSelf;
        }, 15);
        Assert.Equal(Enumerable.Range(1, 10).Reverse().Select(i => i + ""), seconds);
        // The distance recorded is the level's full length of 40 metres. Starting gold 10 plus the
        // income of 40 makes 50, and a win leaves no tomb (position 0).
        Assert.Equal((40, 50, true, 40, 0), (ctx.LEVEL_DISTANCE, gold, ctx.LAST_NEW_RECORD, levels.GetMaxDistance("Level01"), levels.GetTombPosition("Level01")));
        Assert.Equal(("40m", "+40", "10"), (text(m_over, "txtDistance"), text(m_over, "txtIncome"), text(m_over, "txtGold")));
        Assert.False(shown(m_over, "itemCollect1"));
        // Pausing after the end does not start the run again.
        TestGame.Click(m_hud, "btnPause");
        // The pause panel's Back is clicked after the game is over, and the hero must not move
        // afterwards.
        TestGame.Click(m_pause, "btnBack");
        hold("btnLeft", null, 1);
        Assert.Equal(54, hero.X);
    }

    [Fact]
    public void ALevelPlayedAgainInOneStartBringsBackItsBossAndItsTombAsNew()
    {
        boot(calm: true);
        var charging = new List<float>();
        // Records the boss's charge progress, which must reach some value strictly between 0 and 1
        // before the goodbye.
        TestGame.Get<BossStatusChangeSignal>().AddListener((skill, progress) => charging.Add(progress));
        void tombAndBoss()
        {
            int row = Enumerable.Range(0, 11).Single(y => at(10, y) == "Tomb");
            walk("btnRight", 10, 5);
            if (row != 5)
                walk(row > 5 ? "btnUp" : "btnDown", 10, row);
            run(1);
            // Income 6 is the tomb's 5 plus 1 for column 10.
            Assert.Equal(6, ctx.LEVEL_INCOME);
            walk(row > 5 ? "btnDown" : "btnUp", 10, 5);
            var boss = UnityEngine.Object.FindObjectOfType<BaseBoss>();
            boss.coolDownTime = 1000;
            charging.Clear();
            hold("btnRight", () => boss.byePop.gameObject.activeSelf);
            Assert.Contains(charging, p => p > 0 && p < 1);
            until(() => m_over.activeSelf, 15);
        }
        levels.SetTombPosition("Level01", 1);
        play();
        tombAndBoss();
        // The win above reset the tomb to 0, so it is set again for the second run.
        levels.SetTombPosition("Level01", 1);
        TestGame.Click(m_over, "btnHome");
        until(() => ctx.CURRENT_SCENE == eScene.Tavern && !ctx.IN_LOADING);
        // Reset so the wait below needs a fresh StartLevelSignal from the second entry. The panels
        // and the listener from the first enter are reused.
        m_started = false;
        TestGame.Get<EnterLevelSignal>().Dispatch();
        until(() => m_started);
        tombAndBoss();
    }

    [Fact]
    public void DeathSettlesTheRunWithItsItemsAndTheTombButNoRecordBelowTheBest()
    {
        boot(calm: true);
        // Starting HP of 1 means a single hit ends the run.
        TestGame.Get<IHeroModel>().GetHeroById("hero01").m_initHP = 1;
        levels.SetMaxDistance("Level01", 40);
        // With coin and heart weights at zero, the box at column 7 can only give an item.
        var loot = TestGame.Get<ILootModel>().GetLootInfo(eLootType.common);
        (loot.coinWeight, loot.heartWeight) = (0, 0);
        play(placed: "LootBoxCommon@7,5");
        walk("btnRight", 12, 5);
        string item = Assert.Single(ctx.LEVEL_COLLECTED_ITEMS);
        until(() => m_over.activeSelf);
        Assert.Equal(eHeroStatus.death, hero.STATUS);
        // Gold 13 is the starting 10 plus 3 for columns 10-12. Distance 3 is below the best of 40,
        // so no record is set, and the tomb is placed at 3.
        Assert.Equal((13, false, 40, 3), (gold, ctx.LAST_NEW_RECORD, levels.GetMaxDistance("Level01"), levels.GetTombPosition("Level01")));
        // The item stays unlocked although the run ended in death.
        Assert.True(TestGame.Get<IMapItemModel>().IsItemUnlock(item));
        Assert.Equal(("3m", "+3"), (text(m_over, "txtDistance"), text(m_over, "txtIncome")));
        // Only the first collected-item slot shows, with the item's icon.
        Assert.Equal(TestGame.Get<IMapItemModel>().GetMapItemById(item).icon, TestGame.Find(m_over, "itemCollect1").GetComponent<Image>().sprite);
        Assert.False(shown(m_over, "itemCollect2"));

        // One revive a run, through the ad.
        TestGame.Click(m_over, "btn1up");
        // Reviving hides the game-over panel and frees the hero with HP 1. A second death does not
        // offer the revive button.
        Assert.Equal((false, eHeroStatus.free, 1, true), (m_over.activeSelf, hero.STATUS, hero.HP, ctx.REVIVED));
        hero.UpdateHP(-1);
        until(() => m_over.activeSelf);
        Assert.False(shown(m_over, "btn1up"));
    }

    [Fact]
    public void PauseResumesOnBackTheHelpStonePagesItsHelpAndExitSettlesBackToTheTavern()
    {
        var info = boot(calm: true);
        play();
        walk("btnUp", 5, 8);
        // Stepping onto the help stone opens help and sets the time scale to 0. The hero stops at
        // (3,8).
        hold("btnLeft", () => shown(m_help, "Mask"));
        Assert.Equal((3, 8, 0f), (hero.X, hero.Y, Time.timeScale));
        Sprite page() => TestGame.Find(m_help, "imgHelp").GetComponent<Image>().sprite;
        // The pages clamp at both ends (index 0 and 2) instead of wrapping.
        foreach (var (button, index) in new[] { ("btnRight", 1), ("btnRight", 2), ("btnRight", 2), ("btnLeft", 1), ("btnLeft", 0), ("btnLeft", 0) })
        {
            TestGame.Click(m_help, button);
            Assert.Same(info.m_inGameHelp[index], page());
        }
        TestGame.Click(m_help, "btnRight");
        TestGame.Click(m_help, "btnClose");
        Assert.Equal((false, 1f), (shown(m_help, "Mask"), Time.timeScale));
        TestGame.Get<PopupUISignal>().Dispatch(eUI.InGameHelp, null);
        // Reopening help starts again at the first page, whichever page was shown when it closed.
        Assert.Same(info.m_inGameHelp[0], page());
        TestGame.Click(m_help, "btnClose");

        walk("btnRight", 11, 8);
        TestGame.Click(m_hud, "btnPause");
        Assert.Equal((true, 0f), (m_pause.activeSelf, Time.timeScale));
        // While paused, holding right does not move the hero.
        hold("btnRight", null, 1);
        Assert.Equal(11, hero.X);
        TestGame.Click(m_pause, "btnBack");
        Assert.Equal((false, 1f), (m_pause.activeSelf, Time.timeScale));
        walk("btnRight", 12, 8);

        TestGame.Click(m_hud, "btnPause");
        TestGame.Click(m_pause, "btnHome");
        Assert.Equal((false, true), (m_pause.activeSelf, m_exit.activeSelf));
        // The exit panel shows the run so far: 3 metres, +3 income and gold 10.
        Assert.Equal(("3m", "+3", "10"), (text(m_exit, "txtDistance"), text(m_exit, "txtIncome"), text(m_exit, "txtGold")));
        // Back on the exit panel returns to the pause panel, and a second Back resumes play.
        TestGame.Click(m_exit, "btnBack");
        TestGame.Click(m_pause, "btnBack");
        walk("btnRight", 13, 8);
        TestGame.Click(m_hud, "btnPause");
        TestGame.Click(m_pause, "btnHome");
        TestGame.Click(m_exit, "btnExit");
        until(() => ctx.CURRENT_SCENE == eScene.Tavern && !ctx.IN_LOADING);
        // Exiting pays the 4 metres from column 13 (10 + 4 = 14), leaves no tomb, restores the
        // time scale and never shows game over.
        Assert.Equal((14, 0, 1f, false), (gold, levels.GetTombPosition("Level01"), Time.timeScale, m_over.activeSelf));
    }
}
