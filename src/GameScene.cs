/*
 * Stores the chosen game mode and the optional test car setting in static fields and can show the
 * loading panel first. Only then does it start loading GameScene asynchronously.
 */
using UnityEngine.SceneManagement;

public static class GameScene {
	public const string SCENE_NAME = "GameScene";
	public const string SCENE_FIREBASE_NAME = "screen_game";

	public static AppConst.GameMode gameMode = AppConst.GameMode.None;
	public static GameSettings.CarGameSetting testCarSetting;

	public static void LoadSceneAsync (AppConst.GameMode gameMode, GameSettings.CarGameSetting testCarSetting = null, bool showLoadingPanel = true) {
		GameScene.gameMode = gameMode;
		GameScene.testCarSetting = testCarSetting;
		if (showLoadingPanel) {
			LoadingPanel.Show();
		}
		SceneLoader.LoadSceneAsync (SCENE_NAME);
	}
}
