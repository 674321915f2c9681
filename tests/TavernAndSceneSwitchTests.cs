/*
 * Drives the game end to end through TestGame. Each test boots a fresh engine to the settled Title
 * scene and builds the panels it needs as a scene would hold them. It then steps frames and clicks
 * widgets, asserting on widget state, the save data and the models taken from the injection
 * binder. Scene changes go through SwitchSceneSignal and are waited out until CURRENT_SCENE
 * matches and IN_LOADING clears. A panel registers its mediator when it wakes, so it must exist
 * before the switch that should reach it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class TavernAndSceneSwitchTests
{
    /// <summary>
    /// Each helper finds the widget anywhere under the panel by name, inactive ones included, and
    /// throws when no widget has that name.
    /// </summary>
    static bool on(GameObject panel, string w) { return Find(panel, w).activeSelf; }
    static string text(GameObject panel, string w) { return Find(panel, w).GetComponent<Text>().text; }
    static bool interactable(GameObject panel, string w) { return Find(panel, w).GetComponent<Button>().interactable; }
    /// <summary>
    /// Tests write fields on the returned record, such as lastCollectBagTime, before a model
    /// refresh reads them.
    /// </summary>
    static SaveInfo save() { return Get<ISavingService>().SAVE_INFO; }

    /// <summary>
    /// Widget names are the ones the mediator looks up. A name without a btn, txt, icon or img
    /// prefix (Mask aside) gets no component unless a type follows the colon.
    /// </summary>
    static GameObject closeGame() { return Panel<UICloseGameView>(eUI.CloseGame, "Mask", "Content:RectTransform", "btnQuit"); }
    static GameObject title() { return Panel<UITitleView>(eUI.Title, "txtLoading", "txtStart", "txtVersion"); }

    static GameObject tavern()
    {
        // Each flag is nested under its hero. m_flagCurrent is wired by hand after the panel has
        // woken, so the flag toggles checked in the tavern test act on these objects.
        var p = Panel<UITavernView>(eUI.Tavern, "btnMagic", "hero01:ItemTavernHero", "hero01/flag01", "hero02:ItemTavernHero", "hero02/flag02");
        Find(p, "hero01").GetComponent<ItemTavernHero>().m_flagCurrent = Find(p, "flag01");
        Find(p, "hero02").GetComponent<ItemTavernHero>().m_flagCurrent = Find(p, "flag02");
        return p;
    }

    /// <summary>
    /// One press: the key is down for one frame and up for the next, so repeated calls make
    /// separate presses rather than one held key.
    /// </summary>
    static void back()
    {
        Input.SetKey(KeyCode.Escape, true);
        Frames(1);
        Input.SetKey(KeyCode.Escape, false);
        Frames(1);
    }

    [Fact]
    public void SwitchingSceneClosesTheOldUIsUnderTheCoverOpensTheNewAndReportsDoneOnceItHides()
    {
        Boot();
        var ctx = Get<IGameCtxModel>();
        var close = closeGame();
        var ttl = title();
        // Entering Tavern leaves the CloseGame panel active, so the next switch has an old UI to
        // close.
        SwitchScene(eScene.Tavern);
        Assert.True(close.activeSelf);

        string done = null;
        Material fade = null;
        // The listener snapshots the scene, the loading flag, the cover's fade value and the Title
        // panel's state at the moment done fires. It reads fade through the captured variable,
        // which is assigned below before any frame runs.
        Get<SwitchSceneDoneSignal>().AddListener(s => done = s + " " + ctx.IN_LOADING + " " + fade.GetFloat("_FadeRange") + " " + ttl.activeSelf);
        Get<SwitchSceneSignal>().Dispatch(eScene.Title);
        // FindObjectOfType returns only active objects, so the cover must already be showing right
        // after the dispatch.
        var loading = UnityEngine.Object.FindObjectOfType<UILoadingView>().gameObject;
        fade = Find(loading, "Background").GetComponent<RawImage>().material;
        Assert.True(ctx.IN_LOADING);
        // The old panel stays open while the cover fades in. It closes only once the cover is
        // fully up, when the fade range reads 0 and the waiting logo shows.
        Frames(5);
        Assert.True(close.activeSelf);
        RunUntil(() => !close.activeSelf);
        Assert.Equal(0f, fade.GetFloat("_FadeRange"));
        Assert.True(on(loading, "WaittingLogo"));
        // The new scene's panel stays hidden for 39 frames after the old one closes and opens on
        // the next frame.
        Frames(39);
        Assert.False(ttl.activeSelf);
        Frames(1);
        Assert.True(ttl.activeSelf);
        Assert.Equal(eScene.Title, ctx.CURRENT_SCENE);
        // done stays null while the cover fades back out. When it fires, IN_LOADING is false, the
        // fade has reached 1 and Title is open, giving "Title False 1 True".
        Assert.Null(done);
        RunUntil(() => done != null);
        Assert.Equal("Title False 1 True", done);
        Frames(1);
        Assert.False(loading.activeSelf);

        // Instant requests call back at once; a hide asked for while the cover still fades in
        // stops that fade and calls back once.
        int showed = 0, hid = 0;
        Get<ShowLoadingSignal>().Dispatch(true, true, () => showed++);
        Get<ShowLoadingSignal>().Dispatch(false, true, () => hid++);
        // Both instant calls run their callbacks during Dispatch, before any frame, and leave the
        // cover inactive.
        Assert.Equal((1, 1, false), (showed, hid, loading.activeSelf));
        Get<ShowLoadingSignal>().Dispatch(true, false, () => showed++);
        Frames(5);
        // The hide arrives five frames into the fade-in, so the show callback never runs: showed
        // stays 1 while hid reaches 2.
        Get<ShowLoadingSignal>().Dispatch(false, false, () => hid++);
        Frames(60);
        Assert.Equal((1, 2, false), (showed, hid, loading.activeSelf));

        // A panel the scene destroys is let go: later switches do not reach its mediator.
        UnityEngine.Object.Destroy(ttl);
        // Frames asserts after every frame that the engine logged no exception, so this switch
        // must complete cleanly.
        SwitchScene(eScene.Tavern);
    }

    [Fact]
    public void BackKeyGoesToTavernAsksToQuitThereReturnsFromIapAndIsIgnoredWhileLoadingOrInGame()
    {
        Boot();
        var close = closeGame();
        var switches = new List<eScene>();
        var popups = new List<eUI>();
        Get<SwitchSceneSignal>().AddListener(switches.Add);
        Get<PopupUISignal>().AddListener((ui, p) => popups.Add(ui));
        var ctx = Get<IGameCtxModel>();
        Func<eScene, bool> settled = s => ctx.CURRENT_SCENE == s && !ctx.IN_LOADING;

        // From Title, Back switches to Tavern.
        back();
        RunUntil(() => settled(eScene.Tavern));
        // In Tavern, Back pops up CloseGame instead of switching, and the quit happens only on the
        // btnQuit click.
        back();
        Assert.Equal(new[] { eUI.CloseGame }, popups);
        Assert.True(on(close, "Mask"));
        Assert.False(Application.QuitRequested);
        Click(close, "btnQuit");
        Assert.True(Application.QuitRequested);

        Get<SwitchSceneSignal>().Dispatch(eScene.RoadMap);
        // This Back lands while the RoadMap switch is still loading and is ignored, so it adds no
        // entry to switches.
        back();
        RunUntil(() => settled(eScene.RoadMap));
        SwitchScene(eScene.Iap);
        // Back from Iap switches to RoadMap, the scene shown before Iap in this run.
        back();
        RunUntil(() => settled(eScene.RoadMap));
        SwitchScene(eScene.InGame);
        // Back in InGame is ignored: sixty frames later the scene is unchanged and no switch was
        // added.
        back();
        Frames(60);
        Assert.True(settled(eScene.InGame));
        // The list holds the test's own dispatches as well as the ones Back caused, and the single
        // popup is the earlier CloseGame.
        Assert.Equal(new[] { eScene.Tavern, eScene.RoadMap, eScene.Iap, eScene.RoadMap, eScene.InGame }, switches);
        Assert.Single(popups);
    }

    [Fact]
    public void TitleShowsStartAfterTwoSecondsAndStartGoesToTavern()
    {
        Boot();
        // Seeds Unity's random generator so any random draw during the run repeats between runs.
        UnityEngine.Random.InitState(7);
        var ttl = title();
        Get<SwitchSceneSignal>().Dispatch(eScene.Title);
        RunUntil(() => ttl.activeSelf);
        Assert.True(on(ttl, "txtLoading"));
        // The predicate bumps frames on every call, including RunUntil's final check, so frames
        // ends one above the number of frames run. If txtStart shows after 61 frames, the
        // predicate runs 63 times and frames ends at 62.
        int frames = -1;
        RunUntil(() => ++frames >= 0 && on(ttl, "txtStart"));
        Assert.InRange(frames, 62, 122);
        Assert.False(on(ttl, "txtLoading"));
        Click(ttl, "txtStart");
        RunUntil(() => Get<IGameCtxModel>().CURRENT_SCENE == eScene.Tavern && !Get<IGameCtxModel>().IN_LOADING);
    }

    [Fact]
    public void TavernHeroInfoHireAndSendMoveTheFlagAndTheFirstTouchEndsTheTutorial()
    {
        Boot();
        var tav = tavern();
        var info = Panel<UIHeroInfoView>(eUI.HeroInfo, "Mask", "Content:RectTransform", "txtName", "txtHirePrice", "Heart:ItemHeart",
            "Heart/h1:Image", "Heart/h2:Image", "Heart/h3:Image", "Heart/h4:Image", "Heart/h5:Image",
            "txtSkillName", "txtSkillDesc", "iconSkill", "imgHeroProfile", "HireEmploy", "btnHire", "btnSend", "flagCurHero");
        // ItemHeart's list is filled by hand with the five h images, inactive ones included.
        Find(info, "Heart").GetComponent<ItemHeart>().m_hearts = info.GetComponentsInChildren<Image>(true).Where(i => i.name.StartsWith("h")).ToList();
        var tut = Panel<UITutorialView>(eUI.Tutorial, "btnConfirm");
        SwitchScene(eScene.Tavern);
        Assert.True(on(tav, "flag01"));
        Assert.False(on(tav, "flag02"));
        Assert.True(tut.activeSelf);

        // The first touch on a hero closes the tutorial and clears its save flag before hero02's
        // info opens.
        Click(tav, "hero02");
        Assert.False(tut.activeSelf);
        Assert.False(save().tutorial);
        Assert.Equal("Ranger", text(info, "txtName"));
        Assert.Equal("Dash", text(info, "txtSkillName"));
        // Without the true argument only active images count, so four of the five hearts are
        // showing for this hero.
        Assert.Equal(4, info.GetComponentsInChildren<Image>().Count(i => i.name.StartsWith("h")));
        Assert.Equal("100", text(info, "txtHirePrice"));
        Assert.True(on(info, "Mask") && on(info, "HireEmploy"));
        Assert.False(on(info, "btnSend"));
        // Starting gold is 10 against a price of 100. Adding 89 gives 99, which is still short,
        // and one more makes exactly 100.
        Assert.False(interactable(info, "btnHire"));

        Get<IPlayerModel>().UpdateGold(89);
        // Clicking the hero again refreshes the info panel, which is how the new gold reaches the
        // hire button.
        Click(tav, "hero02");
        Assert.False(interactable(info, "btnHire"));
        Get<IPlayerModel>().UpdateGold(1);
        Click(tav, "hero02");
        Assert.True(interactable(info, "btnHire"));
        Click(info, "btnHire");
        Assert.Equal(0, Get<IPlayerModel>().GetGold());
        Assert.True(Get<IHeroModel>().IsHeroUnlocked("hero02"));
        Assert.False(on(info, "HireEmploy"));
        Assert.True(on(info, "btnSend"));

        // Sending makes hero02 current, moves the tavern flag to it and swaps Send for the
        // current-hero mark.
        Click(info, "btnSend");
        Assert.Equal("hero02", Get<IGameCtxModel>().CURRENT_HERO);
        Assert.False(on(tav, "flag01"));
        Assert.True(on(tav, "flag02"));
        Assert.False(on(info, "btnSend"));
        Assert.True(on(info, "flagCurHero"));

        // With the save flag cleared, the tutorial does not reopen after a round trip through
        // RoadMap.
        SwitchScene(eScene.RoadMap);
        SwitchScene(eScene.Tavern);
        Assert.False(tut.activeSelf);
    }

    [Fact]
    public void MagicBagFillsWithTimeUpToItsCapacity()
    {
        Boot();
        var bag = Get<IMagicBagModel>();
        Assert.Equal(0, bag.COIN_COUNT);
        // A 30-minute gap yields 25 coins, and a 5-hour gap stops at the cap of 50, which makes
        // the bag full.
        save().lastCollectBagTime = DateTime.UtcNow.AddMinutes(-30).Ticks;
        bag.Refresh();
        Assert.Equal(25, bag.COIN_COUNT);
        Assert.False(bag.IS_FULL);
        save().lastCollectBagTime = DateTime.UtcNow.AddHours(-5).Ticks;
        bag.Refresh();
        Assert.Equal(50, bag.COIN_COUNT);
        Assert.True(bag.IS_FULL);
    }

    [Fact]
    public void CollectingTheBagResetsItsClockAndFliesCoinsFromItToTheHudWhichCountsUpToTheNewGold()
    {
        Boot();
        save().lastCollectBagTime = DateTime.UtcNow.AddMinutes(-30).Ticks;
        Get<IMagicBagModel>().Refresh();
        var tav = tavern();
        var bagUI = Panel<UIMagicBagView>(eUI.MagicBag, "Mask", "Content:RectTransform", "iconHD", "iconGold", "txtCurCoin", "btnFetchMoney");
        var hud = Panel<UIHudView>(eUI.Hud, "txtGold", "txtLaurel", "btnMuteSound:Toggle", "iconGold", "RightTop", "btnAd", "btnGetGold");
        // Distinct icon positions let the coin tweens' from and to values be checked below.
        Find(bagUI, "iconGold").transform.localPosition = new Vector3(120, -40, 0);
        Find(hud, "iconGold").transform.localPosition = new Vector3(-200, 300, 0);
        SwitchScene(eScene.Tavern);
        Assert.Equal("10", text(hud, "txtGold"));
        Assert.False(on(hud, "btnAd"));

        Click(tav, "btnMagic");
        Assert.Equal("25", text(bagUI, "txtCurCoin"));
        Click(bagUI, "btnFetchMoney");
        // Collecting adds the bag's 25 to the starting 10, giving 35, and empties the bag.
        Assert.Equal(35, Get<IPlayerModel>().GetGold());
        Assert.Equal(0, Get<IMagicBagModel>().COIN_COUNT);
        Assert.True(DateTime.UtcNow.Ticks - save().lastCollectBagTime < TimeSpan.TicksPerMinute);
        var coins = hud.GetComponentsInChildren<ItemFlyingCoin>();
        Assert.Equal(2, coins.Length);
        foreach (var coin in coins)
        {
            var fly = coin.GetComponent<TweenPosition>();
            Assert.Equal(new Vector3(120, -40, 0), fly.from);
            Assert.Equal(new Vector3(-200, 300, 0), fly.to);
        }
        // The HUD still shows the old total right after collecting, because it counts up only as
        // the coins fly.
        Assert.Equal("10", text(hud, "txtGold"));

        var shown = new HashSet<string>();
        // Every value shown is collected for up to 180 frames. A value other than 10 and 35 proves
        // a count-up rather than a jump, and the coins are gone once it ends.
        RunUntil(() => { shown.Add(text(hud, "txtGold")); return text(hud, "txtGold") == "35"; }, 180);
        Assert.Contains(shown, s => s != "10" && s != "35");
        Assert.Empty(hud.GetComponentsInChildren<ItemFlyingCoin>());
    }

    [Fact]
    public void AFinishedAdLeavesARewardThatFetchPaysAndASkippedAdPaysNothing()
    {
        Boot();
        var ad = Panel<UIAdView>(eUI.Ad, "Mask", "Content:RectTransform", "btnPlay", "btnFetch", "txtMoney");
        SwitchScene(eScene.Tavern);
        // A null parameter is passed with the popup, and one frame lets the panel open.
        Get<PopupUISignal>().Dispatch(eUI.Ad, null);
        Frames(1);
        Assert.Equal("20", text(ad, "txtMoney"));
        Assert.True(on(ad, "btnPlay"));
        Assert.False(on(ad, "btnFetch"));

        // Sets the result that the next ad show reports.
        Advertisement.StandInNextResult = ShowResult.Skipped;
        Click(ad, "btnPlay");
        Assert.True(on(ad, "btnPlay"));
        Assert.False(on(ad, "btnFetch") || save().hasAdReward);

        Advertisement.StandInNextResult = ShowResult.Finished;
        Click(ad, "btnPlay");
        Assert.False(on(ad, "btnPlay"));
        Assert.True(on(ad, "btnFetch") && save().hasAdReward);
        // A finished ad only stores the reward, so gold stays at 10 until Fetch is clicked.
        Assert.Equal(10, Get<IPlayerModel>().GetGold());

        Click(ad, "btnFetch");
        // Fetch pays the 20 shown in txtMoney, giving 30, and clears the stored reward.
        Assert.Equal(30, Get<IPlayerModel>().GetGold());
        Assert.False(save().hasAdReward);
        Assert.True(on(ad, "btnPlay"));
        Assert.False(on(ad, "btnFetch"));
    }
}
