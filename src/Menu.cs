/*
 * Runs the main menu screen. Awake closes the rate-us, options and leaderboards panels and hides
 * the update button, so the menu always opens with them hidden. Start then shows the update button
 * when the project data marks this as an outdated version, places a showcase car at the spawn
 * point, may open the rate-us modal, and loads the banner ad. Each play button hides the banner,
 * then either loads the game scene directly or, if the required car check fails, sends the player
 * to the garage. In that case the requested mode travels in AppConst.garageScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Menu : MonoBehaviour {
    public RateUsModal rateUsModal;
    public CreditsText creditsText;
    public AudioSource creditsSound;
    public OptionsPanel optionsPanel;
    public LeaderboardsModalPanel leaderboardsModalPanel;
    public RectTransform updateVersionButton;

    [Header("Garage")]
    [Space(5)]
    public Transform spawnTransform;

    [Header("Rewarded Videos")]
    [Space(5)]
    public RewardedVideoButton removeAdsRewardedVideoButton;

    [Header("Gift")]
    [Space(5)]
    public Button giftButton;

    void Awake() {
        this.rateUsModal.Close();
        this.optionsPanel.Close();
        GameObjectHelper.Activate(this.updateVersionButton, false);
        this.leaderboardsModalPanel.Close();
        this.optionsPanel.UpdateGraphicsQualityToggleTooltip();
    }

    void Start() {
        GAManager.LogScreen("screen_menu");

        // The button was hidden in Awake, so it only appears when the version check fails.
        if (!AppConst.projectData.isLastVersion) {
            GameObjectHelper.Activate(this.updateVersionButton, true);
        }

        this.InstantiateCar();

        // Whether the modal appears is decided by PlayerPrefsObject.showRateUs; the menu only
        // opens it.
        if (PlayerPrefsObject.showRateUs(5)) {
            this.rateUsModal.Show();
        }

        AdManager.LoadOrShowBanner();
    }

    #region Buttons
    public void Quit() {
        CommonHelper.Quit();
    }

    public void PlayPoliceMode() {
        AdManager.HideOrDestroyBanner();

        // Without a car of the required kind the player is routed to the garage in police mode,
        // carrying the Police game mode so it can be played from there.
        if (GameSettings.HasPoliceCar()) {
            GameScene.LoadSceneAsync(AppConst.GameMode.Police);
        } else {
            this.GoToGarage(Garage.GarageMode.Police, AppConst.GameMode.Police);
        }
    }

    public void PlayThiefMode() {
        AdManager.HideOrDestroyBanner();

        if (GameSettings.HasCivilCar()) {
            GameScene.LoadSceneAsync(AppConst.GameMode.Thief);
        } else {
            this.GoToGarage(Garage.GarageMode.Civil, AppConst.GameMode.Thief);
        }
    }

    public void PlayChallengeMode() {
        AdManager.HideOrDestroyBanner();

        if (GameSettings.HasCar()) {
            GameScene.LoadSceneAsync(AppConst.GameMode.Challenge);
        } else {
            this.GoToGarage(Garage.GarageMode.Normal, AppConst.GameMode.Challenge);
        }
    }

    public void PlayMultiplayerMode() {
        AdManager.HideOrDestroyBanner();

        if (GameSettings.HasCar()) {
            GameScene.LoadSceneAsync(AppConst.GameMode.Multiplayer);
        } else {
            this.GoToGarage(Garage.GarageMode.Normal, AppConst.GameMode.Multiplayer);
        }
    }

    public void GoToGarage() {
        this.GoToGarage(Garage.GarageMode.Normal, AppConst.GameMode.None);
    }

    public void GoToGarageToGift() {
        this.GoToGarage(Garage.GarageMode.Normal, AppConst.GameMode.None, true);
    }

    public void ShowOptionsPanel() {
        this.optionsPanel.Show();
    }

    /// <summary>
    /// Hides the banner here as well, because the public garage buttons call this directly without
    /// going through a play method.
    /// </summary>
    private void GoToGarage(Garage.GarageMode garageMode, AppConst.GameMode gameMode, bool toGift = false) {
        AdManager.HideOrDestroyBanner();

        // None marks a plain garage visit, which may be flagged to open on the gift. Any other
        // mode sets play and the game mode, so the garage scene knows which game to start
        // afterwards.
        if (gameMode == AppConst.GameMode.None) {
            AppConst.garageScene = new GarageScene { 
                garageMode = garageMode,
                toGift = toGift
            };
        } else {
            AppConst.garageScene = new GarageScene {
                garageMode = garageMode,
                play = true,
                gameMode = gameMode
            };
        }

        // The scene is loaded through the object just stored, so the assignment above must come
        // first.
        AppConst.garageScene.LoadSceneAsync();
    }

    public void UpdateVersion() {
        GAManager.LogEvent("update_version", "update_version_click", string.Empty);
        CommonHelper.OpenURL(CommonHelper.googlePlayStoreAppDeepLink);
    }

    public void RateUs() {
        this.rateUsModal.Show();
    }

    public void FBShareLink() {
        FacebookManager.ShareLink(AppConst.projectData.fb_share_link_url);
    }

    public void PlayFeatures() {
        // A non-empty deep link overrides the web link. If both are empty, nothing is opened.
        string uri = AppConst.projectData.features_youtube_link;

        if (!SystemHelper.IsNullOrEmpty(AppConst.projectData.features_youtube_deep_link)) {
            uri = AppConst.projectData.features_youtube_deep_link;
        }

        if (!SystemHelper.IsNullOrEmpty(uri)) {
            CommonHelper.OpenURL(uri);
        }
    }
    #endregion

    #region Credits
    private void AddCredits(int value) {
        int credits = PlayerPrefsObject.credits() + value;
        PlayerPrefsObject.credits(credits);
        this.creditsText.UpdateCredits();

        if (!this.creditsSound.isPlaying) {
            this.creditsSound.Play();
        }
    }
    #endregion

    #region Ads 
    public void OnRemoveAdsRewardedVideoButtonEvent(RewardedVideoButton button, bool success) {
        // The handler receives events with the button that raised them and ignores any button
        // other than its own. A failed video changes nothing.
        if (button != this.removeAdsRewardedVideoButton) {
            return;
        }

        if (success) {
            AdManager.disabledAds = true;
            GAManager.LogEvent("ads_rewarded_video", "ads_rewarded_video_click", string.Empty);
        }
    }
    #endregion

    #region Test Ads  
    public void TestSkippableVideo() {
        AdManager.ShowSkippableVideo();
    }

    /// <summary>
    /// The button label shows the progress: "Waiting..." until the ad callback reports success or
    /// failure.
    /// </summary>
    public void TestRewardedVideo(Button btn) {
        btn.GetComponentInChildren<Text>().text = "Waiting...";

        AdManager.ShowRewardedVideo((bool success) => {
            if (success) {
                btn.GetComponentInChildren<Text>().text = "Succeed...";
            } else {
                btn.GetComponentInChildren<Text>().text = "Not Succeed...";
            }
        });
    }
    #endregion

    #region Car
    private void InstantiateCar() {
        GameSettings.CarGameSetting carGameSetting = GameSettings.GetSelectedCarSetting();

        // With no selected car setting, a random one is displayed instead.
        if (carGameSetting == null) {
            carGameSetting = GameSettings.GetRandomCarSetting();
        }

        Car car = Car.InstantiateCar(GameSettings.GetCarPrefab(carGameSetting.name), Car.Mode.Garage);
        this.SpawnCar(car.transform);
    }

    private void SpawnCar(Transform carTr) {
        // Subtracting the spawn point's own height drops the car to y = 0 while keeping x and z.
        // For example, a spawn at (3, 2, 5) puts the car at (3, 0, 5).
        carTr.position = this.spawnTransform.position - new Vector3(0, this.spawnTransform.position.y, 0);
        carTr.rotation = this.spawnTransform.rotation;
    }
    #endregion
}
