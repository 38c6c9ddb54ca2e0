// Host: builds GarageScene's objects, fields and UI events as the editor's scene would hold them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the garage scene in order; the thumbnails are registered before any scene object is
    /// made.
    /// </summary>
    public static class GarageSceneBuilder
    {
        /// <summary>
        /// Thumb registers its sprites under this path plus the car's name.
        /// </summary>
        public const string thumbsPath = "Game/Cars/GarageCars/";

        public static void BuildScene()
        {
            // Blank thumbnails (assets, registered once): one per car and the shared fallback.
            foreach (GameSettings.CarGameSetting s in GameSettings.GetCarSettings()) Thumb(s.name);
            // car_nothumb is registered alongside the per-car thumbnails.
            Thumb("car_nothumb");

            Camera camera = Build.MainCamera(new Vector3(0f, 2.5f, -7f), new Vector3(0f, 0.8f, 0f));
            GameObject garageGo = Build.Go("Garage");
            Garage garage = garageGo.AddComponent<Garage>();
            // The display spot is 1.5 m up and turned 150 degrees about y.
            garage.spawnTransform = Build.Go("CarSpawnPoint", null, new Vector3(0f, 1.5f, 0f)).transform;
            garage.spawnTransform.rotation = Quaternion.Euler(0f, 150f, 0f);
            // Garage keeps the EventSystem's GameObject, not the component.
            garage.eventSystem = Build.EventSystem().gameObject;
            garage.creditsSound = Build.Audio(Build.Go("CreditsSound", garageGo.transform), 2f);
            garage.unlockSound = Build.Audio(Build.Go("UnlockSound", garageGo.transform), 2f);

            // The display cars, one per car of the table, named after it (Garage shows one at a time).
            GameSettings.CarGameSetting[] settings = GameSettings.GetCarSettings();
            // garage.cars runs parallel to settings: car i is named after settings[i].
            garage.cars = new GameObject[settings.Length];
            for (int i = 0; i < settings.Length; i++)
            {
                // Every display car starts inactive, with a kinematic Rigidbody that keeps physics
                // from moving it.
                GameObject car = Build.Go(settings[i].name, null, default(Vector3), false);
                car.AddComponent<Rigidbody>().isKinematic = true;
                garage.cars[i] = car;
            }

            Transform canvas = Build.Canvas().transform;
            garage.touchpad = Build.Ui("TouchPad", canvas).gameObject.AddComponent<ETCTouchPad>();
            garage.input = Build.Ui("ETCInput", canvas).gameObject.AddComponent<ETCInput>();
            Transform main = Build.Panel("GaragePanel", canvas);
            // The camera and the main panel are the objects listed for about-mode switching.
            garage.objectToSwitchAboutMode = new GameObject[] { camera.gameObject, main.gameObject };

            garage.selectButton = Build.Button("SelectButton", main, "Select", garage.SelectCar);
            // Select and Play both call SelectCar.
            garage.playButton = Build.Button("PlayButton", main, "Play", garage.SelectCar);
            garage.cancelButton = Build.Button("CancelButton", main, "Cancel", garage.Cancel);
            garage.giftButton = Build.Button("GiftButton", main, "Gift", garage.OnClickGiftButton);
            Text credits = Build.Text("CreditsText", main, "");
            garage.creditsText = credits.gameObject.AddComponent<CreditsText>();
            garage.creditsText.text = credits;
            // The label is "+" followed by creditsByRewardedVideo; a value of 50 would read "+50".
            garage.creditsRewardedVideoButton = Video("CreditsVideoButton", main, "+" + GameSettings.creditsByRewardedVideo, garage.OnCreditsRewardedVideoButtonEvent);

            // Lock panel: price, test drive, unlock and the gifts.
            garage.carPricePanel = Build.Panel("CarPricePanel", main);
            garage.carCredits = Build.Text("CarCreditsText", garage.carPricePanel, "");
            garage.testCarButton = Build.Button("TestCarButton", main, "Test car", garage.TestCar_OnClick);
            garage.unlockButton = Build.Button("UnlockButton", main, "Unlock", garage.Unlock);
            garage.giftRewardedVideoButton = Video("GiftVideoButton", main, "Unlock by video", garage.OnGiftRewardedVideoButtonEvent);
            garage.giftShareButton = Build.Button("GiftShareButton", main, "Share to unlock", garage.ShareToUnlock);
            garage.giftLoginButton = Build.Button("GiftLoginButton", main, "Log in with Facebook", garage.FacebookLogin);

            Transform rateT = Build.Panel("RateUsModal", canvas);
            RateUsModal rateUs = rateT.gameObject.AddComponent<RateUsModal>();
            Build.Text("RateUsMessage", rateT, "Rate us and win credits!");
            // The rate buttons get no click listeners here; only the modal's onRateNow event is
            // wired, to garage.OnRateUs.
            rateUs.rateNowButton = Build.Button("RateNowButton", rateT, "Rate now");
            rateUs.laterButton = Build.Button("RateLaterButton", rateT, "Later");
            rateUs.onRateNow.AddListener(garage.OnRateUs);
            garage.rateUsModal = rateUs;
            // The Rate us gift button opens the modal through Show.
            garage.giftRateUsButton = Build.Button("GiftRateUsButton", main, "Rate us", rateUs.Show);

            // Daily rewards (each listens to its own button).
            garage.fbDailyShareButton = Daily<FacebookDailyShareButton>("DailyShare", main, "Share", garage.FBDailyShareLink_ScheduledRewardButton_OnSucceed, b => b.Share);
            Daily<DailyRewardedVideoButton>("DailyVideo", main, "Watch a video", garage.DailyRewardedVideoButton_OnSucceed, b => b.ShowVideo);

            // Carousel: the ScrollRect and the item template with its indicators.
            garage.carouselScrollRect = Build.ScrollRect("CarouselScrollRect", main);
            // The carousel's viewport is sized to 250 by 100.
            garage.carouselScrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(250f, 100f);
            // The item template is placed inside the ScrollRect's content object.
            RectTransform itemT = Build.Panel("CarouselItemTemplate", garage.carouselScrollRect.content);
            itemT.gameObject.AddComponent<Button>();
            itemT.gameObject.AddComponent<ExitGames.UtilityScripts.ButtonInsideScrollList>();
            GarageCarouselItem item = itemT.gameObject.AddComponent<GarageCarouselItem>();
            item.locked = Mark("Locked", itemT, "locked");
            item.canUnlock = Mark("CanUnlock", itemT, "can unlock");
            item.reward = Mark("Reward", itemT, "video gift");
            item.share = Mark("Share", itemT, "share gift");
            item.selectable = Mark("Selectable", itemT, "selectable");
            item.selectedMarker = Mark("SelectedMarker", itemT, "selected");
            garage.garageCarouselItemTemplate = item;
        }

        static void Thumb(string name)
        {
            // A sprite is registered only when none loads from the path, so repeated builds add
            // nothing new.
            if (Resources.Load<Sprite>(thumbsPath + name) == null) Engine.RegisterResource(thumbsPath + name, Build.BlankSprite(name));
        }

        static RewardedVideoButton Video(string name, Transform parent, string label, UnityAction<RewardedVideoButton, bool> onEvent)
        {
            RewardedVideoButton video = Build.Button(name, parent, label).gameObject.AddComponent<RewardedVideoButton>();
            video.onRewardedVideoEvent.AddListener(onEvent);
            return video;
        }

        /// <summary>
        /// Builds a panel holding the reward component, its button, and two texts for the reward
        /// and the remaining time.
        /// </summary>
        static T Daily<T>(string name, Transform parent, string label, UnityAction<ScheduledRewardButton, int> onSucceed, Func<T, UnityAction> onClick) where T : ScheduledRewardButton
        {
            RectTransform panel = Build.Panel(name + "Panel", parent);
            T daily = panel.gameObject.AddComponent<T>();
            // onClick gets the component before the button exists, so the button's listener is
            // bound to that component.
            daily.button = Build.Button(name + "Button", panel, label, onClick(daily));
            daily.rewardText = Build.Text(name + "RewardText", panel, "");
            daily.remainingText = Build.Text(name + "RemainingText", panel, "");
            // Stored keys come from the name: "DailyShare" gives "DailyShareLastDate" and
            // "DailyShareCount", so each daily button keeps its own keys.
            daily.ppKeyLastDateDailyReward = name + "LastDate";
            daily.ppKeyRewardCount = name + "Count";
            // A new event object is created here before the listener is added to it.
            daily.onSucceed = new ScheduledRewardButton.ScheduledRewardButtonEvent();
            daily.onSucceed.AddListener(onSucceed);
            return daily;
        }

        /// <summary>An indicator: an Image with a Text child saying what it marks.</summary>
        static Image Mark(string name, Transform item, string text)
        {
            Image image = Build.Image(name, item);
            // The text is a child of the indicator Image.
            Build.Text(name + "Text", image.transform, text);
            return image;
        }
    }
}
