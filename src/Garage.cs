/*
 * Runs the garage where the player picks a car. On entry it chooses which car to show and places
 * it at the spawn point. When opened as its own scene, it also builds a scrolling carousel of
 * selectable cars with several unlock and credit routes: purchase, rewarded video, link sharing,
 * rate-us and login. Awake reads the entry settings from AppConst.garageScene and prepares the
 * interface for single or additive loading. Start chooses and spawns the car, then builds the
 * carousel. SetControls recomputes gift candidates and button states after every credit or unlock
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Collections.Generic;

public class Garage : MonoBehaviour
{
	/// <summary>
	/// Comes from AppConst.garageScene. Civil and Police limit both the starting car and the
	/// carousel to cars whose isPoliceCar flag is false or true; Normal allows every selectable
	/// car.
	/// </summary>
	public enum GarageMode
	{
		Normal,
		Civil,
		Police,
	}
	
	public Transform spawnTransform;
	
	[Header("UI Settings")]
	[Space(5)]
    public Button selectButton;
    public Button playButton;
    public Button cancelButton;
	/// <summary>
	/// Deactivated when the garage is loaded additively into another scene.
	/// </summary>
	public GameObject[] objectToSwitchAboutMode;
	public ETCTouchPad touchpad;
	public ETCInput input;
    public GameObject eventSystem;
    public Button giftButton;
    
	[Header("Lock Panel")]
	[Space(5)]
	public Button testCarButton;
	public Button unlockButton;
	public AudioSource creditsSound;
    public CreditsText creditsText;
    public RewardedVideoButton giftRewardedVideoButton;
    public RewardedVideoButton creditsRewardedVideoButton;
    public Button giftShareButton;
    public FacebookDailyShareButton fbDailyShareButton;
    public Button giftLoginButton;
    public Button giftRateUsButton;
    public RateUsModal rateUsModal;
	public Text carCredits;
	public AudioSource unlockSound;
    public RectTransform carPricePanel;

	/// <summary>
	/// The car model shown in the scene and its settings. SetCurrentSelectedCar swaps both
	/// together, and the unlock methods replace the setting with the one returned by
	/// GameSettings.UnlockCar.
	/// </summary>
	GameObject selectedCarGameObject;
	GameSettings.CarGameSetting selectedCarSetting;
    /// <summary>
    /// Cars offered in the carousel, filled only in single-scene mode. Carousel items are built in
    /// the same order, and UpdateGarageCarouselItem relies on that index match.
    /// </summary>
    GameSettings.CarGameSetting[] carSettings;
    /// <summary>
    /// Locked car that can be unlocked by watching a rewarded video, or null.
    /// </summary>
    GameSettings.CarGameSetting rewardedVideoGiftCarSetting;
    /// <summary>
    /// Number of video gift unlocks allowed in a row; a credit purchase or a share unlock resets
    /// the counter to 0. With 3, a fourth video gift is not offered until such a reset.
    /// </summary>
    public int rewardedVideoGiftCarLimit = 3;
    
    /// <summary>
    /// For example, a share gift 4.5 hours ago allows a new share, but one exactly 4 hours ago does
    /// not, because the comparison is strict.
    /// </summary>
    const int hoursBetweenShares = 4;
    /// <summary>
    /// Locked car with the ShareLink forced unlock mode that can be unlocked by sharing, or null.
    /// </summary>
    GameSettings.CarGameSetting shareGiftCarSetting;
    bool canShare
    {
        get
        {
            return AppConst.projectData.fb_share_link_enable
                && (AppManager.now - PlayerPrefsObject.lastShareGift()).TotalHours > hoursBetweenShares;
        }
    }
    
    LoadSceneMode loadSceneMode;
    GarageMode garageMode;
    /// <summary>
    /// True when the garage is entered on the way into a game. It decides whether the select or the
    /// play button is used and which scene SelectCar loads.
    /// </summary>
    bool play;
    AppConst.GameMode gameMode = AppConst.GameMode.None;
    /// <summary>
    /// Set by SetControls to false exactly when the selected car is the video gift car, so the gift
    /// button, which jumps to that car, works only while another car is shown.
    /// </summary>
    bool mustShowGiftButton;

	[Header("Cars")]
	[Space(5)]
	public GameObject[] cars;

    [Header("Carousel")]
    [Space(5)]
    public ScrollRect carouselScrollRect;
    public GarageCarouselItem garageCarouselItemTemplate;
    List<GarageCarouselItem> garageItems;

	void Awake()
	{
        // Stays off unless the single-scene branch of SetByLoadSceneMode turns it back on.
        eventSystem.SetActive(false);

        garageMode = AppConst.garageScene.garageMode;
        play = AppConst.garageScene.play;
        gameMode = AppConst.garageScene.gameMode;
        
        selectButton.Activate(!play);
        playButton.Activate(play);

        // Обновить интерфейс
        loadSceneMode = SceneManager.GetActiveScene() == gameObject.scene ?
			LoadSceneMode.Single :
			LoadSceneMode.Additive;
		
		// The garage counts as loaded alone (Single) when the active scene is its own scene;
		// otherwise it runs additively inside another scene with a reduced interface.
		SetByLoadSceneMode(loadSceneMode);

        // The template only serves as the prefab for InitCarousel, so it stays hidden.
        garageCarouselItemTemplate.Activate(false);
    }

    /// <summary>
    /// Runs after Awake, so carSettings is already filled when InitCarousel needs it. The car is
    /// chosen in this order: the car handed back from a test drive; the video gift car when
    /// entering for a gift; otherwise the saved selection, replaced if it does not fit the mode;
    /// and the saved selection again if nothing matched.
    /// </summary>
    void Start()
	{
        // Определить, за какой машиной будем ухаживать
        GameSettings.CarGameSetting carSetting = null;

        if (!AppConst.garageScene.fromTestCar)
        { // не вернулись с тест-драйва
            carSetting = GameSettings.GetSelectedCarSetting();

            // Не выбирать машину для подарков

            if (!AppConst.garageScene.toGift)
            {
                // A saved police car is swapped for the first civil car in Civil mode, and the
                // reverse in Police mode. In Normal mode a missing saved car falls back to the
                // first car when alone, or to a random car when additive.
                if (garageMode == GarageMode.Civil)
                {
                    if (carSetting == null || carSetting.isPoliceCar)
                        carSetting = GameSettings.GetFirstCivilCarSetting(true);
                }
                else if (garageMode == GarageMode.Police)
                {
                    if (carSetting == null || !carSetting.isPoliceCar)
                        carSetting = GameSettings.GetFirstPoliceCarSetting(true);
                }
                else if (carSetting == null)
                {
                    if (loadSceneMode == LoadSceneMode.Single)
                        carSetting = GameSettings.GetFirstCarSetting(true);
                    else
                        carSetting = GameSettings.GetRandomCarSetting(true);
                }
            }
            else
            {
                // The gift candidate can be null, in which case the fallback below applies.
                SetRewardedVideoCarSettings(PlayerPrefsObject.credits());
                carSetting = rewardedVideoGiftCarSetting;
            }
        }
        else
        { // тест-драйв отменен
            carSetting = AppConst.garageScene.selectedCarSetting;
        }

        if (carSetting == null)
        { // вообще ничего не подошло
            // используем сохранённую
            carSetting = GameSettings.GetSelectedCarSetting();
        }

        // Создать гаражный автомобиль
        SetCurrentSelectedCar(carSetting.name);

		// Установить состояния объектов
        if (loadSceneMode == LoadSceneMode.Single)
        {
            // The car must be set before the carousel is built, because InitCarousel marks the
            // item matching selectedCarSetting. SetControls comes last, since it needs garageItems
            // to update the markers.
            InitCarousel();
            SetControls();
		}
	}

    /// <summary>
    /// While a video or share gift car exists, keeps the gift button's interactable state in line
    /// with mustShowGiftButton; with neither, turns the button off. The property is written only
    /// when it changes.
    /// </summary>
    void Update()
    {
        if (loadSceneMode == LoadSceneMode.Single)
        {
            if (rewardedVideoGiftCarSetting != null || shareGiftCarSetting != null)
            {
                if (mustShowGiftButton && !giftButton.interactable)
                {
                    giftButton.interactable = true;
                }
                else if (!mustShowGiftButton && giftButton.interactable)
                {
                    giftButton.interactable = false;
                }
            }
            else if (!mustShowGiftButton 
                || (rewardedVideoGiftCarSetting == null && shareGiftCarSetting == null)
                )
            {
                if (giftButton.interactable) giftButton.interactable = false;
            }
        }
    }

    #region Car

    /// <summary>
    /// Puts the car at the spawn point's horizontal position on the ground plane: a spawn at (3, 2,
    /// 5) places the car at (3, 0, 5), with the spawn's rotation.
    /// </summary>
    void SpawnCar(Transform carTr)
	{
		carTr.position = spawnTransform.position - new Vector3(0f, spawnTransform.position.y, 0f);
		carTr.rotation = spawnTransform.rotation;
	}
	
	/// <summary>
	/// Saves the choice both as the overall selected car and in the police or civil slot that
	/// matches the car. Then it loads the game scene with the stored game mode when play is set, or
	/// the menu otherwise.
	/// </summary>
	public void SelectCar()
	{
		PlayerPrefsObject.selectedCar(selectedCarSetting.name);
        
        string prefabName = selectedCarSetting.name;
        if (selectedCarSetting.isPoliceCar)
        {
            PlayerPrefsObject.selectedPoliceCar(prefabName);
        }
        else
        {
            PlayerPrefsObject.selectedCivilCar(prefabName);
        }

        AdManager.HideOrDestroyBanner();
        GAManager.LogEvent("garage", "select_car", prefabName);

        if (play) GameScene.LoadSceneAsync(gameMode, null, true);
        else MenuScene.LoadSceneAsync(false, true);
    }

    public void Cancel()
    {
        AdManager.HideOrDestroyBanner();
        MenuScene.LoadSceneAsync(false, true);
    }
    #endregion

    #region LoadScene
    /// <summary>
    /// In additive mode, hides the mode-dependent objects and, if a Canvas exists, moves the
    /// touchpad to the first child and the input to the last child of that canvas. As a result, the
    /// touchpad renders behind the other UI and the input above it. In single mode, builds the
    /// carousel car list and enables the event system and banner.
    /// </summary>
    void SetByLoadSceneMode(LoadSceneMode mode)
	{
		switch (mode)
		{
			case LoadSceneMode.Additive:
				foreach (var obj in objectToSwitchAboutMode)
				{
					if (obj.activeSelf) obj.SetActive(false);
				}

                var canvas = GameObject.FindObjectOfType<Canvas>();
                if (canvas != null)
                {
                    eventSystem.SetActive(false);

                    touchpad.transform.SetParent(canvas.transform);
                    touchpad.transform.SetAsFirstSibling();

                    input.transform.SetParent(canvas.transform);
                    input.transform.SetAsLastSibling();
                }
				break;
			case LoadSceneMode.Single:
                GAManager.LogScreen("screen_garage");

                #region Set Cars
                if (garageMode == GarageMode.Civil)
                {
                    carSettings = GameSettings.GetCarSettings()
                        .Where(cs => !cs.isPoliceCar && cs.selectable)
                        .ToArray();
                }
                else if (garageMode == GarageMode.Police)
                {
                    carSettings = GameSettings.GetCarSettings()
                        .Where(cs => cs.isPoliceCar && cs.selectable)
                        .ToArray();
                }
                else
                {
                    carSettings = GameSettings.GetCarSettings()
                        .Where(cs => cs.selectable)
                        .ToArray();
                }                
                #endregion
	            eventSystem.SetActive(true);
                AdManager.LoadOrShowBanner();
                break;
		}
	}
	
	/// <summary>
	/// Hides the previous car, then looks up the settings and scene object by name and places the
	/// object at the spawn point. Every name passed here must match an entry of cars, or First
	/// throws. Unused assets are released only in single-scene mode.
	/// </summary>
	void SetCurrentSelectedCar(string prefabName)
	{
		if (selectedCarGameObject != null)
		{
			selectedCarGameObject.Activate(false);
			selectedCarGameObject = null;
			selectedCarSetting = null;
		}

		selectedCarSetting = GameSettings.GetCarSetting(prefabName);
		selectedCarGameObject = cars.First(c => c.name == prefabName);
		
		SpawnCar(selectedCarGameObject.transform);
		
		selectedCarGameObject.Activate(true);

		if (loadSceneMode == LoadSceneMode.Single)
		{
			Resources.UnloadUnusedAssets();
		}
	}
    #endregion

    #region Unlock
    /// <summary>
    /// Buys the selected car only when it is locked and affordable, and takes the credits only if
    /// UnlockCar's result reports the Unlock state. For example, 12,000 credits and a 10,000 price
    /// leave 2,000. A purchase also resets the video gift counter.
    /// </summary>
    public void Unlock()
	{
		bool isLocked = selectedCarSetting.currentState == Car.GameState.Locked;
		if (isLocked)
		{
			int currcredits = PlayerPrefsObject.credits();
			if (currcredits >= selectedCarSetting.credits)
			{
                selectedCarSetting = GameSettings.UnlockCar(selectedCarSetting.name);
				if (selectedCarSetting.currentState == Car.GameState.Unlock)
				{
                    PlayerPrefsObject.rewardedVideoGiftCarCnt(0);

					// AddCredits also refreshes the controls, so the unlock button and price panel
					// update here.
					AddCredits(-selectedCarSetting.credits);
					
					if (!unlockSound.isPlaying) unlockSound.PlayDelayed(1f);

                    GAManager.LogEvent("garage", "unlock_car", selectedCarSetting.name);
				}
			}
		}
	}

    /// <summary>
    /// Unlocks the selected car without any credit check. A video unlock counts towards
    /// rewardedVideoGiftCarLimit, while a share unlock resets that counter.
    /// </summary>
    void UnlockByGifts(bool isRewardedVideo)
    {
        bool isLocked = selectedCarSetting.currentState == Car.GameState.Locked;
        if (isLocked)
        {
            selectedCarSetting = GameSettings.UnlockCar(selectedCarSetting.name);
            if (selectedCarSetting.currentState == Car.GameState.Unlock)
            {
                if (!unlockSound.isPlaying) unlockSound.Play();

                if (isRewardedVideo)
                {
                    var rewardedVideoGiftCarCnt = PlayerPrefsObject.rewardedVideoGiftCarCnt();
                    PlayerPrefsObject.rewardedVideoGiftCarCnt(rewardedVideoGiftCarCnt + 1);

                    GAManager.LogEvent("rewarded_video", "gift_car", selectedCarSetting.name);
                }
                else
                {
                    PlayerPrefsObject.rewardedVideoGiftCarCnt(0);

                    GAManager.LogEvent("rewarded_share", "gift_car", selectedCarSetting.name);
                }

                SetControls();
            }
        }
    }

    /// <summary>
    /// Negative values spend credits. Stores the new balance, refreshes the credits text, plays the
    /// sound unless it is already playing, and recomputes the controls.
    /// </summary>
    public void AddCredits(int value)
	{
		int currcredits = PlayerPrefsObject.credits() + value;
		PlayerPrefsObject.credits(currcredits);
        creditsText.UpdateCredits();

        if (!creditsSound.isPlaying) creditsSound.Play();

		SetControls();
	}
	
	/// <summary>
	/// Start restores a car from AppConst.garageScene.selectedCarSetting when the garage is entered
	/// with fromTestCar set.
	/// </summary>
	public void TestCar_OnClick()
    {
        AdManager.HideOrDestroyBanner();
		GameScene.LoadSceneAsync(AppConst.GameMode.CarTest, selectedCarSetting, true);
	}
    #endregion

    /// <summary>
    /// Recomputes both gift candidates and the carousel markers, then shows at most one unlock
    /// route for the selected car. Purchase comes first, if affordable. Next is the video button,
    /// when the car is the video gift car and either has no forced unlock mode or sharing is
    /// unavailable. Last is the share button, when the car is the share gift car, uses ShareLink
    /// mode and sharing is available. All route buttons are hidden first, so none carries over from
    /// the previous car.
    /// </summary>
    public void SetControls()
	{        
		int currcredits = PlayerPrefsObject.credits();

        SetRewardedVideoCarSettings(currcredits);
        SetShareGiftCarSettings(currcredits);

        UpdateGarageCarouselItem();

		bool carLocked = selectedCarSetting.currentState == Car.GameState.Locked;

        mustShowGiftButton = rewardedVideoGiftCarSetting == null || rewardedVideoGiftCarSetting.name != selectedCarSetting.name;

        unlockButton.Activate(false);
        giftRewardedVideoButton.Activate(false);
        giftShareButton.Activate(false);
        rateUsModal.Close();

        // The rate-us button is shown only while the feature is enabled and the player has not yet
        // completed it.
        if (!AppConst.projectData.enabled_rewarded_rate_us || PlayerPrefsObject.rateUsDone())
        {
            giftRateUsButton.Activate(false);
        }
        else
        {
            giftRateUsButton.Activate(true);
        }
        
        if (carLocked)
        {
            if (currcredits >= selectedCarSetting.credits)
            { // купить
                unlockButton.Activate();
            }
            else
            {
                // mustShowGiftButton is false only when a video gift car exists and is the
                // selected car.
                if (!mustShowGiftButton 
                    && (selectedCarSetting.forcedUnlockMode == GameSettings.ForcedUnlockMode.None || !canShare))
                { // за видеорекламу
                    giftRewardedVideoButton.Activate();
                }
                else
                { // кто будет делиться?
                    if (shareGiftCarSetting != null 
                        && shareGiftCarSetting.name == selectedCarSetting.name
                        && selectedCarSetting.forcedUnlockMode == GameSettings.ForcedUnlockMode.ShareLink
                        && canShare
                        )
                        giftShareButton.Activate();
                }
            }
        }

        // A locked car shows its price with group separators in the current localization, allows a
        // test drive and cannot be selected; an unlocked car does the reverse.
        if (carLocked)
        {
			carCredits.text = selectedCarSetting.credits.ToString("N0", LocalizationHelper.cultureInfo);
			testCarButton.interactable = true;

            carPricePanel.Activate();

            SelectButtonSetActive(false);
        }
        else
        {
            testCarButton.interactable = false;

            carPricePanel.Activate(false);

            SelectButtonSetActive(true);
        }
    }

    /// <summary>
    /// Awake activates only one of these two buttons, so this sets the one in use.
    /// </summary>
    void SelectButtonSetActive(bool value)
    {
        if (!play)
        {
            selectButton.interactable = value;
        }
        else
        {
            playButton.interactable = value;
        }
    }

    /// <summary>
    /// Several rewarded video buttons can report here, so events from any other button are ignored.
    /// </summary>
    public void OnGiftRewardedVideoButtonEvent(RewardedVideoButton button, bool success)
    {
        if (button != giftRewardedVideoButton) return;

        if (success)
        {
            UnlockByGifts(true);
        }
    }

    /// <summary>
    /// Clears the candidate first, and looks one up only while fewer than rewardedVideoGiftCarLimit
    /// video gifts have been taken in a row. Police and Thief modes each pass one of the two
    /// leading flags as false; other modes pass both as true.
    /// </summary>
    public void SetRewardedVideoCarSettings(int currCredits)
    {
        rewardedVideoGiftCarSetting = null;
        if (PlayerPrefsObject.rewardedVideoGiftCarCnt() < rewardedVideoGiftCarLimit)
        {
            if (gameMode == AppConst.GameMode.Police)
            {
                rewardedVideoGiftCarSetting = GameSettings.GetNextLockCarSettings(false, true, currCredits);
            }
            else if (gameMode == AppConst.GameMode.Thief)
            {
                rewardedVideoGiftCarSetting = GameSettings.GetNextLockCarSettings(true, false, currCredits);
            }
            else
            {
                rewardedVideoGiftCarSetting = GameSettings.GetNextLockCarSettings(true, true, currCredits);
            }
        }
    }

    /// <summary>
    /// Same lookup as SetRewardedVideoCarSettings, limited to the ShareLink forced unlock mode and
    /// run only while canShare holds.
    /// </summary>
    public void SetShareGiftCarSettings(int currCredits)
    {
        shareGiftCarSetting = null;
        if (canShare)
        {
            if (gameMode == AppConst.GameMode.Police)
            {
                shareGiftCarSetting = GameSettings.GetNextLockCarSettings(false, true, currCredits, 0, GameSettings.ForcedUnlockMode.ShareLink);
            }
            else if (gameMode == AppConst.GameMode.Thief)
            {
                shareGiftCarSetting = GameSettings.GetNextLockCarSettings(true, false, currCredits, 0, GameSettings.ForcedUnlockMode.ShareLink);
            }
            else
            {
                shareGiftCarSetting = GameSettings.GetNextLockCarSettings(true, true, currCredits, 0, GameSettings.ForcedUnlockMode.ShareLink);
            }
        }
        else
        {
            AppManager.RefreshNow();
        }
    }

    /// <summary>
    /// Grants a fixed reward of 15,000 credits.
    /// </summary>
    public void OnRateUs()
    {
        var reward = 15000;

        AddCredits(reward);
        SetControls();
    }

    /// <summary>
    /// The 5,000-credit reward is granted only when the login callback reports success.
    /// </summary>
    public void FacebookLogin()
    {
        FacebookManager.Login(success =>
        {
            if (success)
            {
                var reward = 5000;

                AddCredits(reward);
                SetControls();
            }
        });		
    }

    public void FBDailyShareLink_ScheduledRewardButton_OnSucceed(ScheduledRewardButton button, int reward)
    {
        AddCredits(reward);

        GAManager.LogEvent("daily_reward", "fb_share", "credits", reward);
    }

    public void FBDailyInviteLink_ScheduledRewardButton_OnSucceed(ScheduledRewardButton button, int reward)
    {
        AddCredits(reward);

        GAManager.LogEvent("daily_reward", "fb_invite", "credits", reward);
    }

    public void DailyRewardedVideoButton_OnSucceed(ScheduledRewardButton button, int reward)
    {
        AddCredits(reward);

        GAManager.LogEvent("daily_reward", "video", "credits", reward);
    }

    /// <summary>
    /// Grants GameSettings.creditsByRewardedVideo credits, only for the credits button and only
    /// after a successful video.
    /// </summary>
    public void OnCreditsRewardedVideoButtonEvent(RewardedVideoButton button, bool success)
    {
        if (button != creditsRewardedVideoButton) return;

        if (success)
        {
            var reward = GameSettings.creditsByRewardedVideo;
            AddCredits(reward);

            GAManager.LogEvent("rewarded_video", "gift_credits", "credits", reward);
        }
    }

    /// <summary>
    /// Jumps to the video gift car: shows it, marks and scrolls to its carousel item, and refreshes
    /// the controls. Does nothing when no video gift car exists.
    /// </summary>
    public void OnClickGiftButton()
    {
        if (rewardedVideoGiftCarSetting != null)
        {
            SetCurrentSelectedCar(rewardedVideoGiftCarSetting.name);
            var item = SetSelectedGarageCarouselItem(rewardedVideoGiftCarSetting.name);
            carouselScrollRect.horizontalNormalizedPosition = item.normalizedPosition;
            SetControls();
        }
    }

    /// <summary>
    /// Lays out one item per carSettings entry side by side and stores, for each item, the scroll
    /// value that centres it. With 200-wide items, 10 cars and an 800-wide viewport, the content is
    /// 2,000 wide. Item 5 at 1,000 gives 1,000 - 400 + 100 = 700, and 700 / (2,000 - 800) ≈ 0.58.
    /// Item 0 gives -300, which is clamped to 0.
    /// </summary>
    public void InitCarousel()
    {
        garageItems = new List<GarageCarouselItem>();

        var sprites = Resources.LoadAll<Sprite>("Game/Cars/GarageCars");
        var prefab = garageCarouselItemTemplate;

        RectTransform content = carouselScrollRect.content;

        int index = 0;

        float itemWidth = prefab.width;
        float totalWidth = carSettings.Length * itemWidth;

        content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, totalWidth);

        for (int i = 0; i < carSettings.Length; i++)
        {
            var item = Instantiate(prefab);
            item.transform.SetParent(content, false);
            item.rectTransform().anchoredPosition = new Vector2(index * itemWidth, 0f);
            item.gameObject.SetActive(true);

            // Thumbnails are matched to car names ignoring case, with car_nothumb as the fallback;
            // that sprite must exist, or First throws.
            var sprite = sprites.FirstOrDefault(s => s.name.ToLower() == carSettings[i].name.ToLower());
            if (!sprite)
            {
                sprite = sprites.First(s => s.name.ToLower() == "car_nothumb");
            }

            item.name = carSettings[i].name;
            item.GetComponent<Image>().sprite = sprite;
            item.position = index * itemWidth - carouselScrollRect.rectTransform().rect.width * 0.5f;
            item.position += itemWidth * 0.5f;
            item.normalizedPosition = Mathf.Clamp01(item.position / (totalWidth - carouselScrollRect.rectTransform().rect.width));

            // item is declared inside the loop, so each listener acts on its own carousel item.
            item.onClick.AddListener(() =>
            {
                SetCurrentSelectedCar(item.name);
                UnselectGarageCarouselItem();
                item.selected = true;
                SetControls();
            });

            if (selectedCarSetting.name == carSettings[i].name)
            {
                item.selected = true;
            }
            
            garageItems.Add(item);

            index++;
        }

        // Scrolls to the selected car's item, or to the first item if none matched.
        carouselScrollRect.horizontalNormalizedPosition = GetSelectedGarageCarouselItem().normalizedPosition;
    }

    /// <summary>
    /// Makes the item named prefabName, compared ignoring case, the only selected one and returns
    /// it. Returns null and leaves the selection unchanged when no item matches.
    /// </summary>
    GarageCarouselItem SetSelectedGarageCarouselItem(string prefabName)
    {
        var item = garageItems.FirstOrDefault(i => i.name.ToLower() == prefabName.ToLower());
        if (item)
        {
            UnselectGarageCarouselItem();
            item.selected = true;
        }
        return item;
    }

    /// <summary>
    /// Falls back to selecting the first item, which requires at least one item.
    /// </summary>
    GarageCarouselItem GetSelectedGarageCarouselItem()
    {
        var item = garageItems.FirstOrDefault(i => i.selected);
        if (!item)
        {
            item = garageItems[0];
            item.selected = true;
        }
        return item;
    }

    void UnselectGarageCarouselItem()
    {
        var item = garageItems.FirstOrDefault(i => i.selected);
        if (item)
        {
            item.selected = false;
        }
    }

    /// <summary>
    /// Does nothing before the carousel exists. Item i is paired with carSettings[i]. Once an item
    /// is found as the share gift, the video gift marker is suppressed on that item and every later
    /// one; earlier items keep it.
    /// </summary>
    void UpdateGarageCarouselItem()
    {
        if (garageItems == null) return;

        int currcredits = PlayerPrefsObject.credits();

        bool shareCanSet = false;

        for (int i = 0; i < garageItems.Count; i++)
        {
            var state = carSettings[i].currentState;
            var canUnlock = carSettings[i].credits <= currcredits;
            var isVideoGift = rewardedVideoGiftCarSetting != null
                && carSettings[i].name == rewardedVideoGiftCarSetting.name
                && (carSettings[i].forcedUnlockMode == GameSettings.ForcedUnlockMode.None || !canShare);
            var isShareGift = shareGiftCarSetting != null
                && carSettings[i].name == shareGiftCarSetting.name
                && carSettings[i].forcedUnlockMode == GameSettings.ForcedUnlockMode.ShareLink
                && canShare;

            if (isShareGift && !shareCanSet)
            {
                shareCanSet = true;
            }

            // A saved selection that names a locked car is cleared from all three saved slots.
            if (PlayerPrefsObject.selectedCar() == carSettings[i].name && state == Car.GameState.Locked)
            { // этой машины уже не будет, нужно замениь на другую
                PlayerPrefsObject.selectedCar(string.Empty);
                PlayerPrefsObject.selectedCivilCar(string.Empty);
                PlayerPrefsObject.selectedPoliceCar(string.Empty);
            }

            garageItems[i].SetIndicators(state, canUnlock, isVideoGift && !shareCanSet, isShareGift);
        }
    }

    /// <summary>
    /// Counts from the end: cnt 1 scrolls to the last item, so cnt must lie between 1 and the item
    /// count.
    /// </summary>
    public void SlideCarouselToIndexFromBack(int cnt)
    {
        carouselScrollRect.horizontalNormalizedPosition = garageItems[garageItems.Count - cnt].normalizedPosition;
    }

    /// <summary>
    /// On a completed, uncancelled share, waits for AppManager.RefreshNow's callback, then stores
    /// AppManager.now as the last share time. Storing that time restarts the canShare wait. Only
    /// after that is the selected car unlocked as a share gift.
    /// </summary>
    public void ShareToUnlock()
    {
        FacebookManager.ShareLink(AppConst.projectData.fb_share_link_url, result =>
        {
            // Disabled while the result is handled so the same share cannot be sent twice;
            // re-enabled once a failure, a cancel or the unlock is handled.
            giftShareButton.interactable = false;
            if (result.success && !result.cancelled)
            {
                AppManager.RefreshNow(() =>
                {
                    PlayerPrefsObject.lastShareGift(AppManager.now);

                    UnlockByGifts(false);
                    giftShareButton.interactable = true;
                });
            }
            else
            {
                giftShareButton.interactable = true;
            }
        });
    }
}
