/*
 * Loads the menu scene after storing the showInterstitialAtLoaded flag and, if asked, showing the
 * loading panel. LoadSceneAsync goes through SceneLoader. LoadScene loads synchronously through
 * SceneManager in Single mode, replacing the open scenes.
 */
using UnityEngine.SceneManagement;

public class MenuScene {
	public const string SCENE_NAME = "MenuScene";
	public const string SCENE_FIREBASE_NAME = "screen_menu";

	public static bool showInterstitialAtLoaded = false;

	public static void LoadSceneAsync (bool showInterstitialAtLoaded = false, bool showLoadingPanel = true) {
		MenuScene.showInterstitialAtLoaded = showInterstitialAtLoaded;
		if (showLoadingPanel) {
			LoadingPanel.Show();
		}
		SceneLoader.LoadSceneAsync (SCENE_NAME);
	}

	public static void LoadScene (bool showInterstitialAtLoaded = false, bool showLoadingPanel = true) {
		MenuScene.showInterstitialAtLoaded = showInterstitialAtLoaded;
		if (showLoadingPanel) {
			LoadingPanel.Show();
		}
		SceneManager.LoadScene (SCENE_NAME, LoadSceneMode.Single);
	}
}
