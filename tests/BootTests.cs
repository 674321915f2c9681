/*
 * Boots the game through TestGame and checks a first start's save: 10 gold, hero01, Level01 and
 * the tutorial flag, seen both in the save and through the models. A second boot reuses a prefs
 * file to show that changes survive once an application pause has been sent.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void ANewGameBootsToTitleWithANewSave()
    {
        TestGame.Boot();
        var save = TestGame.Get<ISavingService>().SAVE_INFO;
        Assert.Equal(10, save.gold);
        Assert.Equal(new[] { "hero01" }, save.unlockHero);
        Assert.Equal(new[] { "Level01" }, save.unlockLevel);
        Assert.True(save.tutorial);
        Assert.Equal(10, TestGame.Get<IPlayerModel>().GetGold());
        Assert.True(TestGame.Get<ILevelModel>().IsUnlock("Level01"));
    }

    [Fact]
    public void TheSaveWrittenOnPauseIsLoadedOnTheNextStart()
    {
        // A random file name under the temp folder means the second boot can read only what this
        // test's first boot wrote.
        string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName() + ".json");
        TestGame.Boot(prefs);
        TestGame.Get<IPlayerModel>().UpdateGold(25);
        TestGame.Get<IHeroModel>().UnlockHero("hero02");
        TestGame.Get<IPlayerModel>().SetMute(true);
        // Sent before the second Boot, because the test relies on the pause to write the save into
        // the prefs file.
        EngineHost.SendApplicationPause(true);

        TestGame.Boot(prefs);
        // 35 is the new game's 10 gold plus the 25 added above, so UpdateGold must add to the gold
        // rather than replace it.
        Assert.Equal(35, TestGame.Get<IPlayerModel>().GetGold());
        Assert.True(TestGame.Get<IHeroModel>().IsHeroUnlocked("hero02"));
        Assert.True(TestGame.Get<IPlayerModel>().IsMute());
    }
}
