// Host: builds MenuScene's objects, fields and UI events as the editor's scene would hold them.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class MenuSceneBuilder
    {
        /// <summary>
        /// Sets both the size of the challenge-race button array and the 1-based button names, from
        /// ChallengeRace1LeaderboardButton to ChallengeRace3LeaderboardButton.
        /// </summary>
        public const int challengeRaceBoards = 3;

        public static void BuildScene()
        {
            Build.MainCamera(new Vector3(0f, 2.5f, -7f), new Vector3(0f, 0.8f, 0f));
            // Built before the UI, so the command console's pointer events have an
            // EventSystem.current to refer to.
            Build.EventSystem();
            Light sun = Build.Add<Light>("DirectionalLight", null, new Vector3(0f, 10f, 0f));
            sun.type = LightType.Directional;
            // The spawn point stands 1.5 m up, turned 150 degrees about y; Menu receives it as
            // spawnTransform.
            Transform spawn = Build.Go("CarSpawnPoint", null, new Vector3(0f, 1.5f, 0f)).transform;
            spawn.rotation = Quaternion.Euler(0f, 150f, 0f);
            Build.Add<QuitOnEscapeOrBack>("QuitOnEscapeOrBack");

            GameObject menuGo = Build.Go("Menu");
            // The Menu component must exist before the buttons, because their callbacks are bound
            // from its instance methods.
            Menu menu = menuGo.AddComponent<Menu>();
            menu.spawnTransform = spawn;
            menu.creditsSound = Build.Audio(Build.Go("CreditsSound", menuGo.transform), 2f);

            Transform canvas = Build.Canvas().transform;

            // Main panel: the menu's buttons, credits and tooltips.
            Transform main = Build.Panel("MainPanel", canvas);
            // Only the buttons wrapped in Hover get the label transition; the others keep a plain
            // label.
            Hover(Build.Button("PlayPoliceButton", main, "Play Police", menu.PlayPoliceMode));
            Hover(Build.Button("PlayThiefButton", main, "Play Thief", menu.PlayThiefMode));
            Hover(Build.Button("PlayChallengeButton", main, "Challenge", menu.PlayChallengeMode));
            Build.Button("PlayMultiplayerButton", main, "Multiplayer", menu.PlayMultiplayerMode);
            Hover(Build.Button("GarageButton", main, "Garage", menu.GoToGarage));
            menu.giftButton = Build.Button("GiftButton", main, "Gift", menu.GoToGarageToGift);
            Build.Button("OptionsButton", main, "Options", menu.ShowOptionsPanel);
            Build.Button("RateUsButton", main, "Rate us", menu.RateUs);
            Build.Button("QuitButton", main, "Quit", menu.Quit);
            menu.updateVersionButton = Build.Button("UpdateVersionButton", main, "Update version", menu.UpdateVersion).GetComponent<RectTransform>();
            Build.Button("ShareButton", main, "Share", menu.FBShareLink);
            Build.Button("FeaturesButton", main, "Features", menu.PlayFeatures);
            // Built with no click action; its RewardedVideoButton component raises
            // onRewardedVideoEvent, which is routed to the menu.
            Button removeAds = Build.Button("RemoveAdsButton", main, "Remove ads");
            menu.removeAdsRewardedVideoButton = removeAds.gameObject.AddComponent<RewardedVideoButton>();
            menu.removeAdsRewardedVideoButton.onRewardedVideoEvent.AddListener(menu.OnRemoveAdsRewardedVideoButtonEvent);
            Build.Button("TestSkippableVideoButton", main, "Test skippable video", menu.TestSkippableVideo);
            Button testRewarded = Build.Button("TestRewardedVideoButton", main, "Test rewarded video");
            // The lambda captures the button, so the menu's handler receives the very button that
            // was clicked.
            testRewarded.onClick.AddListener(() => menu.TestRewardedVideo(testRewarded));
            Build.Button("HelpButton", main, "?").gameObject.AddComponent<MenuHelpButton>();
            // The CreditsText component sits on the text object and is handed that object's Text;
            // the text starts empty.
            Text credits = Build.Text("CreditsText", main, "");
            menu.creditsText = credits.gameObject.AddComponent<CreditsText>();
            menu.creditsText.text = credits;
            Tooltip("PlayTooltip", main, "Play a mode with a car you own");
            Tooltip("GarageTooltip", main, "Buy, unlock and select cars");
            Tooltip("GiftTooltip", main, "Watch a video to win a car");

            // Social panel: rate us (until done) or contact us, Facebook, YouTube.
            Transform socialT = Build.Panel("SocialPanel", canvas);
            // The component is added before the social buttons, whose callbacks are bound from it.
            SocialPanel social = socialT.gameObject.AddComponent<SocialPanel>();
            Tooltip("SocialTooltip", socialT, "Follow us");

            // Rate-us modal (its component listens to its own buttons).
            Transform rateT = Build.Panel("RateUsModal", canvas);
            // The modal is built before the social buttons, because SocialRateUsButton binds
            // rateUs.RateNow. Its name ends in "Modal", so the console's show lists it as a panel
            // when active.
            RateUsModal rateUs = rateT.gameObject.AddComponent<RateUsModal>();
            Build.Text("RateUsMessage", rateT, "Do you like the game? Rate us!");
            rateUs.rateNowButton = Build.Button("RateNowButton", rateT, "Rate now");
            rateUs.laterButton = Build.Button("RateLaterButton", rateT, "Later");
            menu.rateUsModal = rateUs;

            // Two callbacks are passed, the panel's before-click handler first and the action
            // second.
            social.rateUs = Build.Button("SocialRateUsButton", socialT, "Rate us", social.RateUs_OnBeforeClick, rateUs.RateNow).GetComponent<RectTransform>();
            social.contactUs = Build.Button("ContactUsButton", socialT, "Contact us", social.ContactUs_OnBeforeClick, () => CommonHelper.OpenURL("mailto:contact@example.com")).GetComponent<RectTransform>();
            Build.Button("FacebookButton", socialT, "Facebook", social.Facebook_OnBeforeClick, () => CommonHelper.OpenURL("https://www.facebook.com/example"));
            Build.Button("YouTubeButton", socialT, "YouTube", social.YouTube_OnBeforeClick, () => CommonHelper.OpenURL("https://www.youtube.com/@example"));

            // Options panel: steering mode, units, graphics toggles (its component listens to its toggles).
            Transform optionsT = Build.Panel("OptionsPanel", canvas);
            OptionsPanel options = optionsT.gameObject.AddComponent<OptionsPanel>();
            // The options are the SteeringMode names in declaration order, so option index i is
            // the i-th name.
            Build.Dropdown("SteeringModeDropdown", optionsT, Enum.GetNames(typeof(VehicleETCInput.SteeringMode)), options.OnSteeringModeDropdown)
                .gameObject.AddComponent<SteeringModeUI>();
            // Km/h starts on and MPH off; each toggle gets a UnitUI holding its own unit.
            options.kmhToggle = Build.Toggle("KmhToggle", optionsT, "Km/h", true, options.OnKmhToggle);
            options.kmhToggle.gameObject.AddComponent<UnitUI>().unit = MathHelper.Unit.Kmh;
            options.mphToggle = Build.Toggle("MphToggle", optionsT, "MPH", false, options.OnMphToggle);
            options.mphToggle.gameObject.AddComponent<UnitUI>().unit = MathHelper.Unit.Mph;
            // These four toggles are built without a callback argument.
            options.graphicsQualityToggle = Build.Toggle("GraphicsQualityToggle", optionsT, "Graphics", true);
            options.graphicsQualityTooltipText = Build.Text("GraphicsQualityText", optionsT, "");
            options.fogToggle = Build.Toggle("FogToggle", optionsT, "Fog", true);
            options.shadowsToggle = Build.Toggle("ShadowsToggle", optionsT, "Shadows", true);
            options.mapToggle = Build.Toggle("MapToggle", optionsT, "Map", true);
            options.gaugeToggle = Build.Toggle("GaugeToggle", optionsT, "Gauge", true);
            Build.Button("OptionsCloseButton", optionsT, "Close", options.Close);
            menu.optionsPanel = options;

            // Leaderboards panel (its component listens to its buttons) and the button that opens it.
            Transform boardsT = Build.Panel("LeaderboardsModalPanel", canvas);
            LeaderboardsModalPanel boards = boardsT.gameObject.AddComponent<LeaderboardsModalPanel>();
            boards.allLeaderboardsButton = Build.Button("AllLeaderboardsButton", boardsT, "All leaderboards");
            boards.challengeRaceButtons = new Button[challengeRaceBoards];
            for (int i = 0; i < challengeRaceBoards; i++)
                boards.challengeRaceButtons[i] = Build.Button("ChallengeRace" + (i + 1) + "LeaderboardButton", boardsT, "Challenge race " + (i + 1));
            boards.closeButton = Build.Button("LeaderboardsCloseButton", boardsT, "Close");
            menu.leaderboardsModalPanel = boards;
            // Built last, because its action is boards.Show. As MainPanel's last child, it is
            // listed after GiftTooltip and before SocialPanel in the show output.
            Build.Button("LeaderboardsButton", main, "Leaderboards", boards.Show);
        }

        /// <summary>The button's label changes colour under the pointer.</summary>
        static void Hover(Button button)
        {
            // The button must have a Text under it; the transition goes on the first one
            // GetComponentInChildren finds.
            button.GetComponentInChildren<Text>().gameObject.AddComponent<ExitGames.UtilityScripts.TextButtonTransition>();
        }

        /// <summary>A help tooltip on a panel: the MenuTooltip's object with an Image, its content a Text.</summary>
        static MenuTooltip Tooltip(string name, Transform panel, string text)
        {
            // Built with Build.Panel, but a name ending in "Tooltip" matches no panel suffix, so
            // show never lists it as a panel.
            RectTransform rt = Build.Panel(name, panel);
            MenuTooltip tooltip = rt.gameObject.AddComponent<MenuTooltip>();
            // The content is a child named after the tooltip, such as "PlayTooltipText"; its
            // parent is not a Selectable, so show lists it as a text line while it is active.
            tooltip.content = Build.Text(name + "Text", rt, text).gameObject;
            return tooltip;
        }
    }
}
