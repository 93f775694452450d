/*
 * Runs the car-selection menu. On wake it loads every CarInfo asset from a Resources folder,
 * spawns one hidden model per car and shows one car at a time with its drivetrain icons and stat
 * sliders. Ownership is kept in PlayerPrefs as an integer per car index, 0 for locked and 1 for
 * owned, and checkIfCarIsLocked turns that flag into the lock image, price text and start or buy
 * buttons. Unlocks arrive by coin spending in buyThisVehicle, by rewarded-video callbacks raised
 * through EventManager or onRewardedVideoComplete, and by store callbacks keyed by SKU. Escape
 * opens an exit panel that offers the first locked car, and Play stores the chosen car's asset
 * path before loading the driving scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using GameAnalyticsSDK;
public class MainMenu : MonoBehaviour
{
    [Header("UI Stuff")]
    public int[] prices;
    /// <summary>
    /// Exit-panel pictures indexed by car position; AssignRawImage shows the entry of the first
    /// locked car.
    /// </summary>
    public Texture[] exitpanelTexture;
    public GameObject genderDialog, fwdIcon, rwdIcon, removeAdBtn;
    public Slider topSpeedSlider, accelSlider, gripSlider;
    public Text highscoreText, currencyText, carPriceText,confirmText, rewardText;
    public GameObject stats, startBtn, rewardBtn, buyBtn, quitBtn, closeRewardPanelBtn, watchRewardBtn, highScore, lockImg, noVideoAvailable,exitLayer,confirmLayer;
    public GameObject rewardVideoLayer, notEnoughLayer;
    public RawImage exitPanelImage;
    public AudioClip btnSound;
    static bool isGenderAsked = false;
    public string sceneName = "DriftStage";
    public string carsDataFolder = "CarsData/";
    public GameObject loadingScreen;

    /// <summary>
    /// currentCar indexes both cars and carModels, which LoadAllCars fills in the same order;
    /// lastCar keeps the index from before the latest ScrollCar.
    /// </summary>
    private int currentCar, lastCar;
    private List<CarInfo> cars = new List<CarInfo>();
    private List<GameObject> carModels = new List<GameObject>();
    
    /// <summary>
    /// Handlers passed to EventManager; Awake assigns them, and Awake runs before OnEnable
    /// registers them, so the subscribed delegates are set.
    /// </summary>
    public UnityAction carPurchaseListener;
    public UnityAction exitpanelPurchaseListener;
    /// <summary>
    /// Runs on the UnlockCar event: records the current car as owned in PlayerPrefs, switches the
    /// panel to its unlocked state and logs an analytics event that carries the car index.
    /// </summary>
    public void UnlockCaronRewadedVideo()
    {
		buyBtn.SetActive(false);
        PlayerPrefs.SetInt("car" + currentCar, 1);
        carPriceText.gameObject.SetActive(true);

        

        buyBtn.SetActive(false);
        carPriceText.text = string.Empty;
        startBtn.SetActive(true);
		lockImg.SetActive(false);
		GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Successful_Purchase_Car_" + currentCar);
    }
    public void UnlockDialogYesButton()
    {
        buyBtn.SetActive(false);
        PlayerPrefs.SetInt("car" + currentCar, 1);
        carPriceText.gameObject.SetActive(true);
    }
	void OnEnable()
	{
		EventManager.StartListening("Unlockatexit", exitpanelPurchaseListener);
		EventManager.StartListening("UnlockCar",carPurchaseListener);
    }
	void OnDisable()
	{
		EventManager.StopListening("UnlockCar", carPurchaseListener);
		EventManager.StopListening("Unlockatexit", exitpanelPurchaseListener);
    }
    /// <summary>
    /// Without car assets it stops right after loading and leaves the sliders, model and ad button
    /// untouched, because every later step indexes cars.
    /// </summary>
    void Awake()
	{
        carPurchaseListener = UnlockCaronRewadedVideo;
		exitpanelPurchaseListener = UnlockAtExit;
        ShowBestScore();
        LoadAllCars();
        if (cars.Count <= 0)
        {
            return;
        }
		SetSliderMinMaxValues();
        ShowCar();
        // Resets a global shader property to zero for every material that reads it.
        Shader.SetGlobalFloat("_BlinkingValue", 0.0f);
        if (PlayerPrefs.GetInt("Remove_Ads") == 1)
        {
            removeAdBtn.SetActive(false);
        }
    }

    public void ToogleClick(string gender)
	{
		ConsoliAds.Instance.ShowInterstitial(0); 
		PlayerPrefs.SetString("Gender", gender);
	}
	void Start()
	{
		// Car 0 is written as owned on each start, so the first car never shows as locked.
		PlayerPrefs.SetInt("car0", 1);
		GameConstants.mainMenuCheck = false;
		ConsoliAds.Instance.ShowBanner(0);
		ConsoliAds.Instance.LoadRewarded(1);
		GameAnalytics.NewDesignEvent("Main Menu");
    }
	public void loadRewardVideo()
	{
    }

	void Update()
	{
        // Polled every frame so coin changes from any purchase path appear without an explicit
        // refresh.
        currencyText.text = PlayerPrefs.GetInt(GameConstants.currency, 0).ToString();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exitLayer.SetActive(true);
            // Makes the first locked car current so the offer picture and UnlockAtExit refer to
            // the same car.
            AssignRawImage();
			GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Exit_BtnClick");
		}

	}
	/// <summary>
	/// Renders the main camera into a screen-sized texture and copies it into a readable Texture2D.
	/// The camera target and the active render texture are reset afterwards so normal rendering
	/// continues, and the render texture is destroyed.
	/// </summary>
	public Texture2D ShareTexture2d()
	{
		Texture2D texturePass;

		int resWidth = Screen.width;
		int resHeight = Screen.height;
		RenderTexture rendTexture = new RenderTexture(resWidth, resHeight, 24);
		Camera.main.targetTexture = rendTexture;
		texturePass = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		Camera.main.Render();
		// ReadPixels copies from whatever RenderTexture.active is, so it must point at the freshly
		// rendered texture first; Apply then uploads the copied pixels.
		RenderTexture.active = rendTexture;
		texturePass.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		texturePass.Apply();
		Camera.main.targetTexture = null; //added for fix of Render Texture displaying
		RenderTexture.active = null; //and readpixel memory leak
		Destroy(rendTexture);
		return texturePass;
	}
	/// <summary>
	/// Scans cars in index order for the first one whose PlayerPrefs flag is 0, makes it current
	/// through ScrollCar(0), which redraws without moving, and shows its exit texture. With every
	/// car owned it hides the offer picture and leaves the current car as it was.
	/// </summary>
	void AssignRawImage()
	{
		for (int i = 0; i < cars.Count; i++)
		{
			if (PlayerPrefs.GetInt("car" + i) == 0)
			{
				currentCar = i;
				ScrollCar(0);
				exitPanelImage.texture = exitpanelTexture[i];
				return;
			}
        }
        exitPanelImage.gameObject.SetActive(false);
    }
        public void ExitDialogOfferButton()
    {
		// The ad type is set before the video so the rewarded-video handler can tell this offer
		// from a purchase; with no video ready, the notice panel opens instead.
		if (ConsoliAds.Instance.IsRewardedVideoAvailable(1))
		{
            RewardedVideoManager.instance.adType = AdType.EXITOFFER;
            ConsoliAds.Instance.ShowRewardedVideo(1);
        }
        else
        {
            noVideoAvailable.SetActive(true);
        }
    }
	

	/// <summary>
	/// Runs on the Unlockatexit event and unlocks whatever car is current, which AssignRawImage set
	/// to the offered one, then refreshes the panel and starts loading the game.
	/// </summary>
	public void UnlockAtExit()
    {
        PlayerPrefs.SetInt("car" + currentCar, 1);
        lockImg.SetActive(false);
        ScrollCar(0);
        Play();
    }
	public void yesExit()
	{
		Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
		Application.Quit();
	}
	public void noExit()
	{
		Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
		ConsoliAds.Instance.ShowInterstitial(2); 
		exitLayer.SetActive(false);
    }
	#region moreApps
	public void onMoreAppsPressed()
	{
		Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
		Application.OpenURL(GameConstants.MoreAppsLink);
	}
    #endregion
    #region purchase car
    public void BuyCar()
    {

    }
    /// <summary>
    /// Marks the pending reward as a purchase before showing the video, then closes the reward
    /// prompt.
    /// </summary>
    public void WatchAd()
    {
        RewardedVideoManager.instance.adType = AdType.PURCHASE;
		ConsoliAds.Instance.ShowRewardedVideo(1);
        
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Car_" + currentCar + "_RewardedBtnClick");
        rewardVideoLayer.SetActive(false);
    }
    /// <summary>
    /// Opens exactly one panel: the confirm dialog when the coins cover prices[currentCar],
    /// otherwise the rewarded-video prompt when a video is ready, otherwise the not-enough panel.
    /// For example, with 3000 coins and a price of 2500 the confirm dialog opens.
    /// </summary>
    public void showBuyingPanels(bool val)
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
        if (PlayerPrefs.GetInt(GameConstants.currency) >= prices[currentCar])
        {
            confirmLayer.SetActive(true);
        }
		else if (ConsoliAds.Instance.IsRewardedVideoAvailable(1))
		{
			rewardVideoLayer.SetActive(true);
		}
        else
        {
            notEnoughLayer.SetActive(true);
        }
		GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Car_"+currentCar+"_BuyBtnClick");
    }


    /// <summary>
    /// Branches on the car index, not on prices: indices 1 and 3 cost a fixed 2500 and 4000 coins
    /// and write their own GameConstants keys, 2 and 4 start a rewarded video, 5 only closes the
    /// confirm dialog, and any other index does nothing.
    /// </summary>
    public void buyThisVehicle()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
        switch (currentCar)
        {
            case 1:
                confirmLayer.SetActive(false);
                if (PlayerPrefs.GetInt(GameConstants.currency, 0) >= 2500)
                {
                    PlayerPrefs.SetInt(GameConstants.car2, 1);
                    PlayerPrefs.Save();
                    buyBtn.SetActive(false);
                    rewardBtn.SetActive(false);
                    lockImg.SetActive(false);
                    // The balance is read again and reduced here; with 3000 coins the stored
                    // balance becomes 500.
                    PlayerPrefs.SetInt(GameConstants.currency, PlayerPrefs.GetInt(GameConstants.currency, 0) - 2500);
                    startBtn.SetActive(true);
                    carPriceText.gameObject.SetActive(false);
                }
                else
                {
                    notEnoughLayer.SetActive(true);
                }
                break;
			case 2:
				rewardVideoLayer.SetActive(false);
				ConsoliAds.Instance.ShowRewardedVideo(0);
				break;
			case 3:
                confirmLayer.SetActive(false);
                if (PlayerPrefs.GetInt(GameConstants.currency, 0) >= 4000)
                {
                    PlayerPrefs.SetInt(GameConstants.hmv, 1);
                    PlayerPrefs.Save();
                    buyBtn.SetActive(false);
                    rewardBtn.SetActive(false);
                    lockImg.SetActive(false);
                    PlayerPrefs.SetInt(GameConstants.currency, PlayerPrefs.GetInt(GameConstants.currency, 0) - 4000);
                    carPriceText.gameObject.SetActive(false);
                    startBtn.SetActive(true);
                }
                else
                {
                    notEnoughLayer.SetActive(true);
                }
                break;
			case 4:
				rewardVideoLayer.SetActive(false);
				ConsoliAds.Instance.ShowRewardedVideo(0);
				break;
			case 5:
                confirmLayer.SetActive(false);
                break;
            default:
                break;

        }
    }
    public void closeNotEnoughPanel()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
        notEnoughLayer.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Unlocks cars 2 and 4 under their GameConstants keys and clears
    /// GameConstants.rewardVideoCheck; for any other current car it does nothing.
    /// </summary>
    public void onRewardedVideoComplete()
	{

        switch (currentCar)
		{
            case 2:
                PlayerPrefs.SetInt(GameConstants.car3, 1);
                PlayerPrefs.Save();
                buyBtn.SetActive(false);
                rewardBtn.SetActive(false);
                lockImg.SetActive(false);
                startBtn.SetActive(true);
				GameConstants.rewardVideoCheck = false;
                break;
            case 4:
                PlayerPrefs.SetInt(GameConstants.bus, 1);
                PlayerPrefs.Save();
                buyBtn.SetActive(false);
                rewardBtn.SetActive(false);
                lockImg.SetActive(false);
                startBtn.SetActive(true);
				GameConstants.rewardVideoCheck = false;
                break;
            default:
                break;
        }
    }
	/// <summary>
	/// Maps a store SKU to its reward and persists it with PlayerPrefs.Save. Two SKUs grant the
	/// same unlock and button state, one SKU only saves, the remove-ads and unlock-all SKUs hide
	/// the banner and the remove-ads button, and an unknown SKU falls back to removing ads.
	/// </summary>
	public void PurchaseSuccessfullEvent(string categoryName, string skuId, float value)
	{
		switch (skuId)
		{
			case "android.test.purchased":
				PlayerPrefs.SetInt(GameConstants.tank, 1);
				PlayerPrefs.Save();
				buyBtn.SetActive(false);
				rewardBtn.SetActive(false);
				lockImg.SetActive(false);
				startBtn.SetActive(true);
				break;

			case "dts.dl.removeads":
	
                PlayerPrefs.SetInt("Remove_Ads", 1);
				PlayerPrefs.Save();
                removeAdBtn.SetActive(false); 
				ConsoliAds.Instance.HideBanner();
                break;
			case "dts.dl.tank":
                PlayerPrefs.SetInt(GameConstants.tank, 1);
                PlayerPrefs.Save();
                buyBtn.SetActive(false);
                rewardBtn.SetActive(false);
                lockImg.SetActive(false);
                startBtn.SetActive(true);
                break;

            case "dts.ras.unlockcars":
                PlayerPrefs.Save();
                break;

            case "dts.ras.unlockall":

                PlayerPrefs.SetInt("Remove_Ads", 1);
                ConsoliAds.Instance.HideBanner();
                PlayerPrefs.SetInt("totallevelsno", 15);
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.Save();
                removeAdBtn.SetActive(false);
                break;

			default:
                Debug.Log("Used Default Success");
                PlayerPrefs.SetInt("Remove_Ads", 1);
                PlayerPrefs.Save();
                ConsoliAds.Instance.HideBanner();
                break;
		}
	}

	#region Scrolling
	/// <summary>
	/// Moves the selection by direction and wraps around the list once. With 5 cars, index 4 plus 1
	/// becomes 0 and index 0 minus 1 becomes 4. Only one wrap is corrected, so direction must stay
	/// between minus and plus the car count; 0 redraws in place.
	/// </summary>
	public void ScrollCar(int direction)
	{
        Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
		lastCar = currentCar;
		currentCar += direction;
		if (currentCar >= cars.Count)
			currentCar -= cars.Count;
		else if (currentCar < 0)
			currentCar += cars.Count;
		ShowCar();
		checkIfCarIsLocked(currentCar);
       Debug.Log("currentCar: " + currentCar);
	}

	/// <summary>
	/// Reads the flag of currentCar. A 0 shows the price, lock image and buy button, a 1 shows the
	/// start button and clears the price, and any other stored value leaves the panel unchanged.
	/// </summary>
	public void checkIfCarIsLocked(int val)
	{

		if (PlayerPrefs.GetInt("car" + currentCar) == 0)
		{
			carPriceText.text = "Price is " + prices[currentCar] + " Coins";
			carPriceText.gameObject.SetActive(true);
			lockImg.SetActive(true);
			startBtn.SetActive(false);
			buyBtn.SetActive(true);
			rewardBtn.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("car" + currentCar) == 1)
		{
			lockImg.SetActive(false);
			startBtn.SetActive(true);
			buyBtn.SetActive(false);
			rewardBtn.SetActive(false);
			carPriceText.text = string.Empty;
		}
    }

    #endregion

        #region loadCar

        /// <summary>
        /// Hides every model and then shows the current one, so only one car is visible; carModels
        /// needs an entry for each car.
        /// </summary>
        void ShowCar()
	{
		for (int i = 0; i < cars.Count; i++)
			carModels[i].SetActive(false);
		carModels[currentCar].SetActive(true);
		ShowCarStats();
	}

	/// <summary>
	/// Fits each slider to the range across all cars. The largest values become the maxima, and the
	/// smallest are lowered by 20 percent so the weakest car still shows a bar: accelerations of 5,
	/// 8 and 10 give a range of 4 to 10. With one car it returns before touching the sliders.
	/// </summary>
	void SetSliderMinMaxValues()
	{
        float maxAccl = cars[0].acceleration;
        float maxTopSP = cars[0].topSpeed;
        float maxgrip = cars[0].grip;

        float minAccl = cars[0].acceleration;
        float minTopSP = cars[0].topSpeed;
        float mingrip = cars[0].grip;

        if (cars.Count <= 1)
        {
            return;
        }
        for (int i = 1; i < cars.Count; i++)
        {
            if (cars[i].acceleration > maxAccl)
            {
                maxAccl = cars[i].acceleration;
            }
            if (cars[i].topSpeed > maxTopSP)
            {
                maxTopSP = cars[i].topSpeed;
            }
            if (cars[i].grip > maxgrip)
            {
                maxgrip = cars[i].grip;
            }
            if (cars[i].acceleration < minAccl)
            {
                minAccl = cars[i].acceleration;
            }
            if (cars[i].topSpeed < minTopSP)
            {
                minTopSP = cars[i].topSpeed;
            }
            if (cars[i].grip < mingrip)
            {
                mingrip = cars[i].grip;
            }
        }

        accelSlider.maxValue = maxAccl;
        topSpeedSlider.maxValue = maxTopSP;
        gripSlider.maxValue = maxgrip;

        accelSlider.minValue = minAccl - .2f * minAccl;
        topSpeedSlider.minValue = minTopSP - .2f * minTopSP;
        gripSlider.minValue = mingrip - .2f * mingrip;
    }


	void ShowCarStats()
	{
        // Both icons are cleared first so only the current drivetrain shows; all-wheel drive
        // lights both.
        fwdIcon.SetActive(false);
        rwdIcon.SetActive(false);

        switch (cars[currentCar].drivetrain)
        {
            case Drivetrain.FrontWheel:
                fwdIcon.SetActive(true);
                break;

            case Drivetrain.RearWheel:
                rwdIcon.SetActive(true);
                break;

            case Drivetrain.AllWheel:
                rwdIcon.SetActive(true);
                fwdIcon.SetActive(true);
                break;

            default:
                break;
        }

        accelSlider.value = cars[currentCar].acceleration;
        topSpeedSlider.value = cars[currentCar].topSpeed;
        gripSlider.value = cars[currentCar].grip;
    }

	void ShowBestScore()
	{
        highscoreText.text = PlayerPrefs.GetInt(GameConstants.distance, 0).ToString("F0") + " m";
        currencyText.text = PlayerPrefs.GetInt(GameConstants.currency, 0).ToString("F0");
    }

    /// <summary>
    /// Loads every CarInfo under carsDataFolder in Resources and builds each model straight away,
    /// so cars[i] and carModels[i] stay on the same car.
    /// </summary>
    void LoadAllCars()
    {
        Object[] cs = Resources.LoadAll(carsDataFolder, typeof(CarInfo));

        if (cs == null)
        {
            Debug.Log("Could not load any cars");
            return;
        }

        for (int i = 0; i < cs.Length; i++)
        {
            // cars[i] is read right after the add, which relies on cars being empty when loading
            // starts.
            cars.Add(cs[i] as CarInfo);
            LoadCarModel(cars[i]);
        }
    }
    /// <summary>
    /// The body prefab needs children named FLWheel, FRWheel, RLWheel and RRWheel, because Find
    /// returns null for a missing one and reading its position then throws. Each wheel copy is
    /// parented to its anchor so it moves with the body, which stays hidden until ShowCar picks it.
    /// </summary>
    void LoadCarModel(CarInfo info)
    {
        Transform wheel;

        GameObject body = Instantiate(info.carBody);

        // Front Left Wheel
        wheel = body.transform.Find("FLWheel");
        Instantiate(info.wheelPrefab, wheel.position, wheel.rotation).transform.SetParent(wheel);
        // Front Right Wheel
        wheel = body.transform.Find("FRWheel");
        Instantiate(info.wheelPrefab, wheel.position, wheel.rotation).transform.SetParent(wheel);
        // Rear Left Wheel
        wheel = body.transform.Find("RLWheel");
        Instantiate(info.wheelPrefab, wheel.position, wheel.rotation).transform.SetParent(wheel);
        // Rear Right Wheel
        wheel = body.transform.Find("RRWheel");
        Instantiate(info.wheelPrefab, wheel.position, wheel.rotation).transform.SetParent(wheel);

        carModels.Add(body);
        carModels[carModels.Count - 1].SetActive(false);
    }

	#endregion

	public void Play()
	{
		loadingScreen.SetActive(true);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
		StartCoroutine(LoadingCoroutine());
	}
    /// <summary>
    /// Waits three seconds of scaled time with the loading screen up, then stores the car as folder
    /// plus asset name, such as CarsData/ followed by the name, and loads sceneName.
    /// </summary>
    IEnumerator LoadingCoroutine()
    {
        yield return new WaitForSeconds(3);
        PlayerPrefs.SetString("SelectedCar", carsDataFolder + cars[currentCar].name);

        SceneManager.LoadScene(sceneName);
    }

    public void Quit()
	{
		Application.Quit();
	}
}
