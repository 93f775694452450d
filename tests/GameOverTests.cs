/*
 * Runs the drift stage into a wall and checks what follows. That covers the revive panel with game
 * time stopped, game over with saved scores and banked coins, and the rate-us panel on every third
 * death. It also covers revival carrying the run's scores into the reloaded stage, doubled coins,
 * the head-start offer, and the pause, rate, feedback, restart and menu buttons. A TakeCorner
 * value of 20 is the wall hit throughout, and each click on GameManager.showRewardAnim adds one
 * coin to the run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameOverTests
{
    static Host CrashWithCoins(int coins)
    {
        Host host = Play.DriftRun();
        for (int i = 0; i < coins; i++) host.Run("click GameManager.showRewardAnim");
        Assert.False(Play.TakeCorner(host, 20f));
        return host;
    }

    [Fact]
    public void WallHitOffersReviveAndItsEndIsGameOverThatSavesTheRunAndBanksItsCoinsOnce()
    {
        Host host = CrashWithCoins(3);
        float drift = GameManager.instance.driftScore, distance = Play.Car.distVal;
        Assert.True(Play.Shown("revivePanel") && Time.timeScale < 0.001f);
        // The count shows real seconds: half way it still runs and shows 2.
        host.Frames(150);
        Assert.True(Play.Shown("revivePanel"));
        Assert.Equal("2", Play.Text("reviveTimeText"));
        // 310 frames in all outlast the revive count, which then ends in game over with Play.Car
        // false and the game window hidden.
        host.Frames(160);

        Assert.False(Play.Shown("revivePanel") || Play.Shown("gameWindow"));
        Assert.True(Play.Shown("gameOverWindow") && Play.Shown("newBestText") && Play.Shown("doubleCoinsButton"));
        Assert.False(Play.Car);
        Assert.Equal(3, Play.Coins);
        Assert.Equal(drift, PlayerPrefs.GetFloat("DriftScore"));
        Assert.Equal((int)distance, PlayerPrefs.GetInt(GameConstants.distance));
        // highscoreText shows the drift score rounded by F0, so a drift of 123.6 reads "124",
        // while the distance is saved cut to its whole part.
        Assert.Equal(drift.ToString("F0"), Play.Text("highscoreText"));
        Assert.Equal("3", Play.Text("coinScoreText"));
        Play.NoExceptions();
    }

    [Fact]
    public void RateUsPanelComesOnEveryThirdDeath()
    {
        Host host = Play.DriftRun();
        for (int death = 1; death <= 3; death++)
        {
            Assert.False(Play.TakeCorner(host, 20f));
            host.Run("click ReviveScript.NoButton");
            Assert.True(Play.Shown("gameOverWindow"));
            Assert.Equal(death == 3, Play.Shown("rateUsPanel"));
            host.Run("click GameManager.restartWithAd");
            // 200 frames let the reloaded stage get past its countdown, whose text DriftRunTests
            // sees gone within 183 frames, before the next wall.
            host.Frames(200);
        }
    }

    [Fact]
    public void ReviveReloadsTheStageWithTheRunsScoresOnceAndItsEventsReachTheNewCar()
    {
        Host host = Play.DriftRun();
        host.Run("click GameManager.showRewardAnim");
        host.Run("click GameManager.showRewardAnim");
        Assert.True(Play.TakeCorner(host, 0f));
        Assert.False(Play.TakeCorner(host, 20f));
        float distance = Play.Car.distVal, drift = GameManager.instance.driftScore;
        host.Run("click ReviveScript.YesButton");
        host.Frames(2);

        Assert.False(Play.Shown("revivePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, GameManager.instance.coinScore);
        // Both distances are cut to whole numbers before comparing, so only their whole parts must
        // match.
        Assert.Equal((int)distance, (int)Play.Car.distVal);
        // The generic Equal compares the new float exactly with the old score's whole part, so a
        // run at 57.8 must come back as 57.
        Assert.Equal((int)drift, GameManager.instance.driftScore);
        // Listeners belong to the new scene's EventManager: a head start reaches the new car.
        host.Run("click GameManager.OfferDialogYesButton");
        host.Frames(1);
        Assert.True(Play.Shown("freRun"));

        host.Run("click GameManager.Restart");
        host.Frames(2);
        Assert.Equal(0, GameManager.instance.coinScore);
        Assert.Equal(0f, GameManager.instance.driftScore);
        Assert.True(Play.Car.distVal < 1f);
        Play.NoExceptions();
    }

    [Fact]
    public void DoubleCoinsAfterGameOverLeavesTwiceTheRunsCoinsBanked()
    {
        Host host = CrashWithCoins(10);
        host.Run("click ReviveScript.NoButton");
        // No hides the revive panel, so its count can't end in a second game over.
        host.Frames(360);
        Assert.False(Play.Shown("revivePanel"));
        Assert.Equal(10, Play.Coins);
        host.Run("click GameManager.DoubleCoinsClick");
        // Doubling acts on the banked total, taking the run's 10 coins to 20 in both the bank and
        // the text.
        Assert.Equal(20, Play.Coins);
        Assert.Equal("20", Play.Text("coinScoreText"));
        // The offer is spent: its button can't double the coins again.
        Assert.False(Play.Shown("doubleCoinsButton"));
    }

    [Fact]
    public void HeadStartPausesForItsOfferThenTurnsAtCornersByItselfWhileBlinking()
    {
        Host host = Play.DriftRun();
        Assert.True(Play.Shown("offerButton"));
        // Opening the offer dialog sets timeScale to 0; No and Yes both close it and set timeScale
        // back to 1.
        host.Run("click GameManager.OfferButtonClic");
        Assert.True(Play.Shown("offerDialog"));
        Assert.Equal(0f, Time.timeScale);
        host.Run("click GameManager.offerButtonNo");
        Assert.False(Play.Shown("offerDialog"));
        Assert.Equal(1f, Time.timeScale);
        host.Run("click GameManager.OfferButtonClic");
        host.Run("click GameManager.OfferDialogYesButton");
        Assert.False(Play.Shown("offerDialog"));
        Assert.Equal(1f, Time.timeScale);
        host.Frames(60);
        Assert.True(Play.Shown("freRun"));
        Assert.Contains("car blinking", host.Show());
        Assert.InRange(Play.Object("freeRunSlider").GetComponent<UnityEngine.UI.Slider>().value, 8.9f, 9.1f);

        host.Frames(14 * 60);
        // No press is sent in these 840 frames, so the two or more corners were turned by the head
        // start itself, and the car still exists.
        Assert.True(GameManager.instance.GetCorners >= 2);
        Assert.True(Play.Car);
        host.Frames(61);
        Assert.False(Play.Shown("freRun") || (Play.Car && Play.Car.headStart));

        // The video is spent, so the next wall ends the run with no revive offer.
        for (int i = 0; i < 1200 && Play.Car; i++) host.Frames(1);
        Assert.True(Play.Shown("gameOverWindow"));
        Assert.False(Play.Shown("revivePanel") || Play.Shown("doubleCoinsButton"));
        Play.NoExceptions();
    }

    [Fact]
    public void PauseResumeRateUsFeedbackRestartAndMainMenu()
    {
        Host host = Play.DriftRun();
        host.Run("click GameManager.showPausePanel true");
        Assert.True(Play.Shown("pausePanel") && Time.timeScale == 0f);
        host.Run("click GameManager.showPausePanel false");
        Assert.True(!Play.Shown("pausePanel") && Time.timeScale == 1f);

        host.Run("click GameManager.rateUs");
        Assert.Equal(GameConstants.RateUsLink, Application.openedURL);
        Assert.Equal(1, PlayerPrefs.GetInt("rateUs"));
        host.Run("click GameManager.MakeEmail");
        Assert.StartsWith("mailto:feedback@studio.example?subject=FEEDBACK%2FSUGGESTION%3A%20", Application.openedURL);
        Assert.DoesNotContain("+", Application.openedURL);

        GameManager before = GameManager.instance;
        host.Run("click GameManager.Restart");
        host.Frames(1);
        Assert.NotSame(before, GameManager.instance);
        Assert.Equal("DriftStage", SceneManager.GetActiveScene().name);
        host.Run("click GameManager.gotoMainMenuWithAd");
        host.Frames(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Play.NoExceptions();
    }
}
