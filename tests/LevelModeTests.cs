/*
 * Drives the level mode through the Play helpers: the main menu's exit and link buttons, the level
 * selection's locks and video unlock, and a level's fade, countdown, pause, completion, failure
 * and skip. Each test begins with Play.Start, which puts the game's statics back to their first
 * values. Time moves by host.Frames at 60 frames to a second. Progress lives in PlayerPrefs:
 * totallevelsno holds the highest unlocked level, and levelno with GameConstants.activeLevel holds
 * the level being played.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelModeTests
{
    /// <summary>
    /// Stores the unlocked count before the menu opens level selection, picks the level, then loads
    /// GamePlay directly, because picking a level requests HeliSelection, which fails to load in
    /// the second test; level must not exceed unlocked or only the locked dialog opens.
    /// </summary>
    static Host Level(int level, int unlocked)
    {
        Host host = Play.Start();
        PlayerPrefs.SetInt("totallevelsno", unlocked);
        host.Run("click MainMenuManager.onPlayPressed");
        host.Frames(2);
        host.Run("click LevelSelectionController.levelNoClick " + level);
        host.Run("load GamePlay");
        return host;
    }

    [Fact]
    public void LevelMenuPlaysIntoLevelSelectionAsksBeforeExitAndOpensMoreApps()
    {
        Host host = Play.Start();
        host.Run("key Escape");
        Assert.True(Play.Shown("exitLayer"));
        host.Run("click MainMenuManager.noExit");
        Assert.False(Play.Shown("exitLayer"));
        host.Run("click MainMenuManager.onMoreAppsPressed");
        Assert.Equal(GameConstants.MoreAppsLink, Application.openedURL);
        // The loading screen shows at once, but LevelSelection is active only one frame later.
        host.Run("click MainMenuManager.onPlayPressed");
        Assert.True(Play.Shown("loadingScreen"));
        host.Frames(1);
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        host.Run("click LevelSelectionController.Back");
        host.Frames(1);
        host.Run("click MainMenuManager.yesExit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LevelSelectionOpensUnlockedLevelsLocksTheRestAndAVideoUnlocksTheNext()
    {
        Host host = Play.Start();
        host.Run("click MainMenuManager.onPlayPressed");
        host.Frames(2);
        // A fresh start stores one unlocked level, so level 2 is locked.
        Assert.Equal(1, PlayerPrefs.GetInt("totallevelsno"));
        Assert.False(Play.Object("1").transform.Find("Lock").gameObject.activeSelf);

        host.Run("click LevelSelectionController.levelNoClick 2");
        Assert.True(Play.Shown("levelLocked"));
        host.Run("click LevelSelectionController.OK");
        // The video unlocks only the next level: 2 opens while 3 keeps its lock.
        host.Run("click LevelSelectionController.watchVideo");
        Assert.False(Play.Object("2").transform.Find("Lock").gameObject.activeSelf);
        Assert.True(Play.Object("3").transform.Find("Lock").gameObject.activeSelf);
        host.Run("click LevelSelectionController.unlockBox 3");
        Assert.True(Play.Shown("levelImage3") && !Play.Shown("levelImage1"));

        host.Run("click LevelSelectionController.levelNoClick 2");
        Assert.False(Play.Shown("levelLocked"));
        Assert.True(Play.Shown("loading"));
        Assert.Equal(2, GameConstants.activeLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("levelno"));
        host.Frames(1);
        // The failed HeliSelection load is only logged, not thrown, which NoExceptions checks.
        Assert.Contains(Debug.lines, l => l.Contains("Scene 'HeliSelection' couldn't be loaded"));
        Play.NoExceptions();
    }

    [Fact]
    public void LevelLaysOutFadesThenTimesAndCompletingItUnlocksTheNextWithCoins()
    {
        Host host = Level(1, 1);
        host.Frames(2);
        Assert.True(Play.Shown("Level1") && !Play.Shown("Level2"));
        Assert.Equal(new Vector3(10f, 0f, 0f), Play.Object("playerCar").transform.position);
        // The fade runs for the first 6 seconds with the timer hidden; the timer then counts down
        // from 3:00 and reads 2:59 after 452 frames.
        host.Frames(6 * 60);
        Assert.InRange(iTween.cameraFadeAlpha, 0.6f, 1f);
        Assert.False(Play.Shown("timeObj"));
        host.Frames(90);
        Assert.Equal("2:59", Play.Text("timeObj"));

        host.Run("key Escape");
        Assert.True(Play.Shown("pausePanel") && Time.timeScale == 0f);
        // Completing level 1 with 1 unlocked pays 100 coins and raises the count to 2.
        host.Run("click GamePlayManager.showPausePanel false");
        host.Run("click GamePlayManager.levelComplete");
        Assert.True(Play.Shown("levelCompletePanel"));
        Assert.Equal(100, Play.Coins);
        Assert.Equal(2, PlayerPrefs.GetInt("totallevelsno"));
        host.Run("click GamePlayManager.gotoNextLevel");
        host.Frames(1);
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        Assert.Equal(2, GameConstants.activeLevel);
    }

    [Fact]
    public void LevelFailsWhenItsTimeRunsOutAndItsSkipPanelSkipsOnlyWhenBought()
    {
        Host host = Level(9, 9);
        // A 7 s lead-in plus the 180 s timer is 11220 frames; stopping 30 short (11190) and then
        // 30 past (11250) places the failure within half a second.
        host.Frames(7 * 60 + 180 * 60 - 30);
        Assert.False(Play.Shown("levelFailPanel"));
        host.Frames(60);
        Assert.True(Play.Shown("levelFailPanel"));
        Assert.Equal(0f, Time.timeScale);

        host.Run("click GamePlayManager.showskipPanel true");
        Assert.True(Play.Shown("skipPanel") && !Play.Shown("levelFailPanel"));
        // Without skipAll the skip panel only trades places with the fail panel.
        host.Run("click GamePlayManager.closeSkipPanel");
        Assert.True(Play.Shown("levelFailPanel"));
        PlayerPrefs.SetInt(GameConstants.skipAll, 1);
        host.Run("click GamePlayManager.showskipPanel true");
        host.Frames(1);
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        Assert.Equal(10, PlayerPrefs.GetInt("totallevelsno"));
    }

    [Fact]
    public void NextLevelIsUnlockedOnlyFromTheLastUnlockedOneAndRestartReplaysACompletedLevel()
    {
        // Completing level 2 with 5 unlocked keeps the count at 5 but sets activeLevel to 3;
        // restart still replays level 2.
        Host host = Level(2, 5);
        host.Frames(2);
        host.Run("click GamePlayManager.levelComplete");
        Assert.Equal(5, PlayerPrefs.GetInt("totallevelsno"));
        Assert.Equal(3, GameConstants.activeLevel);
        host.Run("click GamePlayManager.restart");
        host.Frames(2);
        Assert.True(Play.Shown("Level2") && !Play.Shown("Level3"));

        // Completing the last unlocked level, 5, raises the count to 6.
        host = Level(5, 5);
        host.Frames(2);
        host.Run("click GamePlayManager.levelComplete");
        Assert.Equal(6, PlayerPrefs.GetInt("totallevelsno"));
        host.Run("click GamePlayManager.rateUs");
        Assert.Equal(GameConstants.RateUsLink, Application.openedURL);
        host.Run("click GamePlayManager.gotoMainMenu");
        host.Frames(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
