/*
 * Drives the showroom menu through the Play helpers: browsing cars, moving the camera and light,
 * buying with coins or a rewarded video, the exit offer, starting a drift run, and purchase
 * handlers. Ownership is kept in PlayerPrefs as "car" plus the index, set to 1 when owned, and car
 * 0 is owned at start. ScrollCar moves by a relative step and wraps at both ends, so the shown
 * index is the running sum of the steps.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShowroomTests
{
    [Fact]
    public void ShowsOneCarWithItsStatsAndScrollWrapsAround()
    {
        Host host = Play.Start();
        host.Frames(2);
        Assert.Contains("showroom car CarBody_Car0_Hatch(Clone)", host.Show());
        Assert.True(Play.Shown("fwdIcon") && !Play.Shown("rwdIcon"));

        // Stepping back from car 0 wraps to the last car, Car5_Super, and removes the old body.
        // Its acceleration is at the top of its slider range, and because it isn't owned it shows
        // price, lock and buy instead of start.
        host.Run("click MainMenu.ScrollCar -1");
        string screen = host.Show();
        Assert.Contains("showroom car CarBody_Car5_Super(Clone)", screen);
        Assert.DoesNotContain("Car0_Hatch", screen);
        Assert.Contains("accelSlider: 7 of 3.2..7", screen);
        Assert.Equal("Price is 8000 Coins", Play.Text("carPriceText"));
        Assert.True(Play.Shown("buyBtn") && Play.Shown("lockImg") && !Play.Shown("startBtn"));

        host.Run("click MainMenu.ScrollCar 1");
        Assert.Contains("showroom car CarBody_Car0_Hatch(Clone)", host.Show());
        Assert.True(Play.Shown("startBtn") && !Play.Shown("buyBtn"));
        Play.NoExceptions();
    }

    [Fact]
    public void CameraOrbitsOnDragTurnsOnSwipeAndTheLightDrifts()
    {
        Host host = Play.Start();
        host.Frames(2);
        Transform cam = Camera.main.transform, pivot = Play.Object("CameraPivot").transform;
        Vector3 light = Play.Object("ShowroomLight").transform.position;

        host.Run("press");
        host.Run("drag 2");
        // After a drag of 2 the camera's x is -8 sin(π/18), about -1.39, as for a camera 8 units
        // out turned 10 degrees; a swipe of 3 turns the pivot to 15 degrees.
        Assert.Equal(-8f * System.Math.Sin(System.Math.PI / 18), cam.position.x, 2);
        host.Run("release");
        host.Run("swipe 3");
        Assert.Equal(15f, pivot.eulerAngles.y, 1);
        // The light moves without input, checked two seconds later.
        host.Frames(120);
        Assert.NotEqual(light, Play.Object("ShowroomLight").transform.position);
    }

    [Fact]
    public void BuyingWithCoinsUnlocksTheCarAndTooFewCoinsSaySo()
    {
        Host host = Play.Start();
        host.Frames(2);
        PlayerPrefs.SetInt(GameConstants.currency, 3000);
        host.Run("click MainMenu.ScrollCar 1");
        host.Run("click MainMenu.showBuyingPanels true");
        Assert.True(Play.Shown("confirmLayer"));
        host.Run("click MainMenu.buyThisVehicle");
        // Car 1 costs 2500: buying it from 3000 leaves 500.
        Assert.Equal(500, Play.Coins);

        // Owned cars are read as "car" + index: scrolling back shows it unlocked.
        host.Run("click MainMenu.ScrollCar 1");
        host.Run("click MainMenu.ScrollCar -1");
        Assert.True(Play.Shown("startBtn") && !Play.Shown("lockImg") && !Play.Shown("buyBtn"));

        // A locked car shows its price again after a purchase hid it.
        host.Run("click MainMenu.ScrollCar 2");
        Assert.True(Play.Shown("carPriceText"));
        // At 500 coins, car 3 offers the rewarded-video layer; buying anyway shows notEnoughLayer
        // and leaves car3 at 0.
        host.Run("click MainMenu.showBuyingPanels true");
        Assert.True(Play.Shown("rewardVideoLayer"));
        host.Run("click MainMenu.buyThisVehicle");
        Assert.True(Play.Shown("notEnoughLayer"));
        Assert.Equal(0, PlayerPrefs.GetInt("car3"));
    }

    [Fact]
    public void RewardedVideoUnlocksTheShownCar()
    {
        Host host = Play.Start();
        host.Frames(2);
        // One video is loaded at start; watching it unlocks the shown car 2 and uses it up.
        Assert.True(RewardedVideoManager.instance.IsLoaded());
        host.Run("click MainMenu.ScrollCar 2");
        host.Run("click MainMenu.WatchAd");
        Assert.Equal(1, PlayerPrefs.GetInt("car2"));
        Assert.True(Play.Shown("startBtn") && !Play.Shown("lockImg"));
        Assert.False(RewardedVideoManager.instance.IsLoaded());
    }

    [Fact]
    public void ExitOfferShowsTheFirstLockedCarAndItsVideoUnlocksItAndStartsARun()
    {
        Host host = Play.Start();
        host.Frames(2);
        // With cars 0 and 1 owned, the exit dialog offers car 2, the first locked one; the first
        // Escape is dismissed to check that noExit hides the dialog.
        PlayerPrefs.SetInt("car1", 1);
        host.Run("key Escape");
        host.Run("click MainMenu.noExit");
        Assert.False(Play.Shown("exitLayer"));
        host.Run("key Escape");
        Assert.Contains("exitPanelImage: offer car 2", host.Show());
        // The offer unlocks car 2, stores its data path as SelectedCar and starts the same
        // 181-frame loading that Play uses.
        host.Run("click MainMenu.ExitDialogOfferButton");
        Assert.Equal(1, PlayerPrefs.GetInt("car2"));
        Assert.True(Play.Shown("loadingScreen"));
        host.Frames(181);
        Assert.Equal("DriftStage", SceneManager.GetActiveScene().name);
        Assert.Equal("CarsData/Car2_Sedan", PlayerPrefs.GetString("SelectedCar"));
        host.Run("click MainMenuManager.noExit");
    }

    [Fact]
    public void PlayShowsLoadingAndStartsTheStageWithTheSelectedCarAfterThreeSeconds()
    {
        Host host = Play.Start();
        host.Frames(2);
        host.Run("click MainMenu.Play");
        // At 170 frames the menu and loading screen are still up; at 181 the stage is active, and
        // one frame later the car carries the selected body.
        host.Frames(170);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Play.Shown("loadingScreen"));
        host.Frames(11);
        Assert.Equal("DriftStage", SceneManager.GetActiveScene().name);
        host.Frames(1);
        Assert.NotNull(Play.Car.transform.Find("CarBody_Car0_Hatch(Clone)"));
        Play.NoExceptions();
    }

    [Fact]
    public void PurchaseHandlersKeepRemoveAdsAcrossStartsAndUnlockWhatWasBought()
    {
        // Starts given the same prefs file share PlayerPrefs through it, so a purchase made under
        // one start must still show under the next.
        string prefs = Path.GetTempFileName();
        Host host = Play.Start(prefs);
        host.Frames(2);
        // The remove-ads purchase hides its button, and the second purchase unlocks car 5.
        Host.Find<MainMenu>().PurchaseSuccessfullEvent("", "dts.dl.removeads", 0f);
        Host.Find<MainMenu>().PurchaseSuccessfullEvent("", "dts.dl.tank", 0f);
        Assert.False(Play.Shown("removeAdBtn"));
        Assert.Equal(1, PlayerPrefs.GetInt("car5"));

        Play.Start(prefs).Frames(2);
        Assert.False(Play.Shown("removeAdBtn"));
        // The level-skip purchase unlocks 15 levels; on GamePlay any product id sets skipAll.
        Host.Find<MainMenuManager>().PurchaseSuccessfullEvent("", "ralmedex.ras.skiplevels", 0f);
        Assert.Equal(15, PlayerPrefs.GetInt("totallevelsno"));

        Host again = Play.Start(prefs);
        // The drift stage reads the kept remove-ads state and hides its own button.
        again.Run("load DriftStage");
        Assert.False(Play.Shown("removeAdsButton"));
        again.Run("load GamePlay");
        Host.Find<GamePlayManager>().PurchaseSuccessfullEvent("", "any", 0f);
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.skipAll));
        File.Delete(prefs);
    }
}
