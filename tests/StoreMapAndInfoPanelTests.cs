// Screens: IAP store, info panels, road map and level info, supply store, notices, localized text.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreMapAndInfoPanelTests
{
    static IGameCtxModel ctx => TestGame.Get<IGameCtxModel>();
    static int gold => TestGame.Get<IPlayerModel>().GetGold();
    static T ui<T>(GameObject panel, string name) where T : Component => TestGame.Find(panel, name).GetComponent<T>();
    static string text(GameObject panel, string name) => ui<Text>(panel, name).text;
    static bool shown(GameObject panel, string name) => TestGame.Find(panel, name).activeSelf;
    /// <summary>
    /// After the dispatch, 10 frames are run so the panel is open before it is read.
    /// </summary>
    static void popup(eUI ui) { TestGame.Get<PopupUISignal>().Dispatch(ui, null); TestGame.Frames(10); }
    /// <summary>
    /// Expands per index, then per spec: numbered(2, "a#", "b#") gives a1, b1, a2, b2.
    /// </summary>
    static string[] numbered(int count, params string[] specs) =>
        Enumerable.Range(1, count).SelectMany(i => specs.Select(s => s.Replace("#", i.ToString()))).ToArray();

    static GameObject notify()
    {
        // The panel is built under eUI.None and switched to Notify afterwards.
        var panel = TestGame.Panel<UINotifyView>(eUI.None, "Mask", "NotifyBg", "NotifyBg/txtNotifyInfo");
        panel.GetComponent<UINotifyView>().m_uiEnum = eUI.Notify;
        return panel;
    }
    /// <summary>
    /// Returns null while NotifyBg is hidden, so a test can tell that no notice is showing.
    /// </summary>
    static string notice(GameObject note) => shown(note, "NotifyBg") ? text(note, "txtNotifyInfo") : null;
    /// <summary>
    /// 90 frames let the current notice expire before the next one is checked.
    /// </summary>
    static void noticeGone() => TestGame.Frames(90);

    static GameObject hud() =>
        TestGame.Panel<UIHudView>(eUI.Hud, "txtGold", "txtLaurel", "btnMuteSound:Toggle", "btnAd", "btnGetGold", "RightTop", "iconGold");

    static GameObject store()
    {
        var specs = new List<string> { "ItemPad:ToggleGroup", "groupAdjust", "groupAdjust/btnMinus", "groupAdjust/btnPlus",
            "groupAdjust/txtSupplyCount", "btnStart", "btnClose", "txtHint", "txtCurGold", "txtCost", "BoothPad", "BusinessMan", "CostPad", "Mask" };
        // Each supply has an entry with an icon, a name and a price under ItemPad.
        specs.AddRange(numbered(6, "ItemPad/itemSupply#:ItemSupply", "itemSupply#/iconSupply#", "itemSupply#/txtName#", "itemSupply#/txtPrice#"));
        var panel = TestGame.Panel<UIStoreView>(eUI.Store, specs.ToArray());
        for (int i = 1; i <= 6; i++)
        {
            var item = ui<ItemSupply>(panel, "itemSupply" + i);
            item.m_icon = ui<Image>(panel, "iconSupply" + i);
            item.m_txtName = ui<Text>(panel, "txtName" + i);
            item.m_txtPrice = ui<Text>(panel, "txtPrice" + i);
            // Each entry's Toggle joins the ItemPad ToggleGroup, so picking one supply deselects
            // the others.
            item.gameObject.AddComponent<Toggle>().group = ui<ToggleGroup>(panel, "ItemPad");
        }
        return panel;
    }

    [Fact]
    public void IapStoreListsPricesAndAddsCoinsOnlyWhenTheStorePays()
    {
        TestGame.Boot();
        var note = notify();
        // Only coins_large gets a price, so the other item shows "N/A".
        StandInStore.SetPrice("coins_large", "$4.99");
        var iap = TestGame.Panel<UIIapStoreView>(eUI.IapStore, new[] { "btnHome" }.Concat(numbered(2, "itemIAP#:ItemIap",
            "itemIAP#/txtName#", "itemIAP#/txtCoin#", "itemIAP#/txtPrice#", "itemIAP#/iconIap#", "itemIAP#/btnBuy#")).ToArray());
        for (int i = 1; i <= 2; i++)
        {
            var item = ui<ItemIap>(iap, "itemIAP" + i);
            item.m_txtName = ui<Text>(iap, "txtName" + i);
            item.m_txtCoin = ui<Text>(iap, "txtCoin" + i);
            item.m_txtPrice = ui<Text>(iap, "txtPrice" + i);
            item.m_icon = ui<Image>(iap, "iconIap" + i);
            item.m_btnBuy = ui<Button>(iap, "btnBuy" + i);
        }
        // The tavern is entered before the IAP scene, and the list is filled on entering that
        // scene.
        TestGame.SwitchScene(eScene.Tavern);
        TestGame.SwitchScene(eScene.Iap);

        Assert.Equal(new[] { "Pouch of coins", "100", "N/A", "$4.99" },
            new[] { text(iap, "txtName1"), text(iap, "txtCoin1"), text(iap, "txtPrice1"), text(iap, "txtPrice2") });
        TestGame.Click(iap, "btnBuy1");
        Assert.Equal("PURCHASE FAILED", notice(note));
        // While the store does not pay, a click gives a failure notice and leaves gold at 10.
        Assert.Equal(10, gold);

        noticeGone();
        StandInStore.SetPaying(true);
        TestGame.Click(iap, "btnBuy2");
        Assert.Equal("PURCHASE SUCCESS", notice(note));
        // Once the store pays, coins_large adds 500 to the 10.
        Assert.Equal(510, gold);

        TestGame.Click(iap, "btnHome");
        TestGame.RunUntil(() => ctx.CURRENT_SCENE == eScene.Tavern && !ctx.IN_LOADING);
    }

    [Fact]
    public void InfoPanelsShowRecordsCollectionCreditsAndHud()
    {
        TestGame.Boot();
        var records = TestGame.Panel<UIAchievementView>(eUI.Achievement, new[] { "Mask", "btnClose", "Content" }
            .Concat(numbered(6, "Content/txtBestScore#", "Content/btnBestScore#")).ToArray());
        var book = TestGame.Panel<UICollectView>(eUI.Collect, new[] { "Mask", "btnClose", "Content", "Content/btnLeft", "Content/btnRight",
            "Content/txtPage" }.Concat(Enumerable.Range(0, 6).Select(i => "Content/title" + i)).Concat(numbered(3, "Content/itemIcon#:Image", "Content/lock#")).ToArray());
        var credits = TestGame.Panel<UICreditsView>(eUI.Credits, "Mask", "Content", "Content/btnRating", "Content/btnMail", "Content/txtVersion");
        var header = hud();
        var levels = TestGame.Get<ILevelModel>();
        // A level's full length in metres is (final block index - 1) * 10, which is also the
        // largest best distance.
        int full = (levels.GetLevelInfo("Level01").m_finalBlockIndex - 1) * 10;
        levels.SetMaxDistance("Level01", full);
        levels.SetMaxDistance("Level02", 15);
        TestGame.Get<IMapItemModel>().UnlockItem("item02");
        // Removing Level02's third item should leave that slot empty on its page.
        TestGame.Get<IMapItemModel>().GetMapItemsByLevel("Level02").RemoveAt(2);
        TestGame.SwitchScene(eScene.Tavern);

        popup(eUI.Achievement);
        string full2 = (levels.GetLevelInfo("Level02").m_finalBlockIndex - 1) * 10 + " M";
        // Levels 3-6 show "---", and their record buttons cannot be clicked.
        Assert.Equal(new[] { full + "/" + full + " M", "15/" + full2, "---", "---", "---", "---" },
            Enumerable.Range(1, 6).Select(i => text(records, "txtBestScore" + i)));
        Assert.False(ui<Button>(records, "btnBestScore3").interactable);

        popup(eUI.Collect);
        // Describes a page as "page titleN" plus one mark per slot: "-" hidden, "L" black with its
        // lock shown, "U" otherwise.
        System.Func<string> page = () => text(book, "txtPage") + " title" + Enumerable.Range(0, 6).Single(i => shown(book, "title" + i))
            + string.Concat(Enumerable.Range(1, 3).Select(i => !shown(book, "itemIcon" + i) ? " -" : ui<Image>(book, "itemIcon" + i).color == Color.black && shown(book, "lock" + i) ? " L" : " U"));
        // On Level01's page, only item02 in the middle slot is unlocked.
        Assert.Equal("1/6 title0 L U L", page());
        TestGame.Click(book, "btnLeft");
        // Left from page 1 wraps to page 6.
        Assert.StartsWith("6/6 title5", page());
        TestGame.Click(book, "btnRight");
        TestGame.Click(book, "btnRight");
        // Two Rights from page 6 wrap to 1 and then to 2, where the removed Level02 item leaves
        // the third slot empty.
        Assert.Equal("2/6 title1 L L -", page());

        popup(eUI.Credits);
        Assert.Equal("v 1.0", text(credits, "txtVersion"));
        TestGame.Click(credits, "btnRating");
        Assert.Equal("market://details?id=" + Application.identifier, Application.LastOpenedURL);
        TestGame.Click(credits, "btnMail");
        Assert.StartsWith("mailto:", Application.LastOpenedURL);

        Assert.Equal(("10", "0"), (text(header, "txtGold"), text(header, "txtLaurel")));
        TestGame.Click(header, "btnMuteSound");
        // The mute toggle stores the setting and mutes the first two AudioSources on
        // AudioActivity.
        Assert.True(TestGame.Get<IPlayerModel>().IsMute());
        var music = Object.FindObjectOfType<AudioActivity>().GetComponents<AudioSource>().Take(2);
        Assert.True(music.Count() == 2 && music.All(s => s.mute));
    }

    [Fact]
    public void RoadMapOpensStoreOrLevelInfoAndUnlockTakesThePrice()
    {
        TestGame.Boot();
        var note = notify();
        hud();
        var shop = store();
        var map = TestGame.Panel<UIMapView>(eUI.Map, new[] { "btnHome" }
            .Concat(numbered(6, "btnLevel0#", "btnLevel0#/soon#", "btnLevel0#/locked#", "btnLevel0#/unlocked#")).ToArray());
        for (int i = 1; i <= 6; i++)
        {
            var entry = TestGame.Find(map, "btnLevel0" + i).AddComponent<ItemMapEntry>();
            entry.m_flagComingSoon = TestGame.Find(map, "soon" + i);
            entry.m_flagLocked = TestGame.Find(map, "locked" + i);
            entry.m_flagUnlocked = TestGame.Find(map, "unlocked" + i);
        }
        var info = TestGame.Panel<UILevelInfoView>(eUI.LevelInfo, "Mask", "Content", "Content/txtInfo", "Content/UnlockLevel",
            "Content/UnlockLevel/btnUnlock", "Content/UnlockLevel/txtUnlockPrice");
        var levels = TestGame.Get<ILevelModel>();
        // Joins the names of the flags shown for an entry, so a level shows exactly one state.
        System.Func<int, string> state = i => string.Concat(new[] { "soon", "locked", "unlocked" }.Where(f => shown(map, f + i)));
        TestGame.SwitchScene(eScene.RoadMap);
        Assert.Equal(new[] { "unlocked", "locked", "soon", "soon", "soon", "soon" }, Enumerable.Range(1, 6).Select(state));

        TestGame.Click(map, "btnLevel01");
        Assert.Equal("Level01", ctx.CURRENT_LEVEL);
        // An unlocked level becomes the current level and opens the supply store.
        Assert.True(shown(shop, "Mask"));
        TestGame.Click(map, "btnLevel03");
        Assert.Equal("Hey! Get away! No thoroughfare!", text(info, "txtInfo"));
        // A coming-soon level shows its text without the unlock part.
        Assert.False(shown(info, "UnlockLevel"));
        TestGame.Click(map, "btnLevel02");
        Assert.True(shown(info, "Mask") && shown(info, "UnlockLevel"));
        Assert.Equal("50", text(info, "txtUnlockPrice"));

        TestGame.Click(info, "btnUnlock");
        // With gold 10 against a price of 50, unlocking is refused and nothing changes.
        Assert.Equal("NO MORE GOLD", notice(note));
        Assert.Equal(10, gold);
        Assert.False(levels.IsUnlock("Level02"));
        Assert.Equal("locked", state(2));

        TestGame.Get<IPlayerModel>().UpdateGold(90);
        TestGame.Click(info, "btnUnlock");
        Assert.Equal(50, gold);
        Assert.True(levels.IsUnlock("Level02"));
        // With gold 100, unlocking takes 50, marks the level unlocked and closes the info panel.
        Assert.Equal("unlocked", state(2));
        Assert.False(shown(info, "Mask"));
    }

    [Fact]
    public void StorePicksASupplyAndStartEntersTheLevelPayingForIt()
    {
        TestGame.Boot();
        var header = hud();
        var shop = store();
        TestGame.Get<IPlayerModel>().UpdateGold(40);
        TestGame.SwitchScene(eScene.RoadMap);
        ctx.CURRENT_LEVEL = "Level01";
        popup(eUI.Store);
        // The store hides the HUD's RightTop corner while it shows 10 + 40 = 50 gold.
        Assert.False(shown(header, "RightTop"));
        Assert.Equal(("50", "Torch", "15"), (text(shop, "txtCurGold"), text(shop, "txtName2"), text(shop, "txtPrice2")));
        Assert.False(shown(shop, "itemSupply5"));

        TestGame.Click(shop, "itemSupply2");
        TestGame.Click(shop, "btnPlus");
        // Picking the 15-gold torch sets the count to 1, and Plus makes it 2, costing 2 * 15 = 30.
        Assert.Equal(("2/5", "-30"), (text(shop, "txtSupplyCount"), text(shop, "txtCost")));
        TestGame.Click(shop, "btnStart");
        TestGame.RunUntil(() => ctx.CURRENT_SCENE == eScene.InGame);
        // Starting pays the 30 (50 - 30 = 20) and carries the torch count into the level.
        Assert.Equal(20, gold);
        Assert.Equal(("torch", 2), (ctx.CURRENT_SUPPLY, ctx.CURRENT_SUPPLY_COUNT));
        Assert.Same(TestGame.Get<ILevelModel>().GetLevelInfo("Level01"), ctx.LEVEL_INFO);
        Assert.Equal("hero01", ctx.HERO_INFO.m_heroId);
    }

    [Fact]
    public void StoreRefusesCountsPastGoldAndPastTheMaximum()
    {
        TestGame.Boot();
        var note = notify();
        hud();
        var shop = store();
        TestGame.SwitchScene(eScene.RoadMap);
        popup(eUI.Store);
        System.Func<string> count = () => text(shop, "txtSupplyCount") + " " + text(shop, "txtCost");

        TestGame.Click(shop, "itemSupply4");
        // With gold 10, picking the fourth supply is refused, so the count stays 0 and the cost is
        // empty.
        Assert.Equal(("NO MORE GOLD", "0/5 "), (notice(note), count()));
        noticeGone();
        TestGame.Click(shop, "itemSupply1");
        TestGame.Click(shop, "btnPlus");
        // The first supply costs 10. Picking it gives 1, but Plus to 2 would cost 20, so that is
        // refused.
        Assert.Equal(("NO MORE GOLD", "1/5 -10"), (notice(note), count()));
        noticeGone();

        TestGame.Get<IPlayerModel>().UpdateGold(100);
        for (int i = 0; i < 5; i++)
            TestGame.Click(shop, "btnPlus");
        // With 110 gold, the fifth Plus hits the maximum of 5 and shows MAX.
        Assert.Equal(("MAX", "5/5 -50"), (notice(note), count()));
        TestGame.Click(shop, "btnMinus");
        Assert.Equal("4/5 -40", count());
    }

    [Fact]
    public void NoticesShowOneAtATimeAndDropTheOnesInBetween()
    {
        TestGame.Boot();
        var note = notify();
        var show = TestGame.Get<ShowNotifySignal>();
        Assert.False(shown(note, "Mask") || shown(note, "NotifyBg"));
        show.Dispatch("FIRST");
        // SECOND arrives while FIRST is showing and is never shown.
        show.Dispatch("SECOND");
        TestGame.Frames(30);
        Assert.Equal("FIRST", notice(note));
        Assert.True(shown(note, "Mask"));
        noticeGone();
        Assert.False(shown(note, "Mask") || shown(note, "NotifyBg"));
        // Once the first notice has gone, a new one shows at once, without frames run.
        show.Dispatch("THIRD");
        Assert.Equal("THIRD", notice(note));
    }

    [Fact]
    public void LocalizedTextMeshShowsItsKeyInTheSelectedLanguage()
    {
        TestGame.Reset();
        var go = new GameObject("txtStart");
        // The key is set while the object is inactive, so the component starts with its key
        // already in place.
        go.SetActive(false);
        var mesh = go.AddComponent<TextMesh>();
        go.AddComponent<LocalizedTextMesh>().keyValue = "TITLE_START";
        go.SetActive(true);
        Assert.Equal("Tap to start", mesh.text);
    }
}
