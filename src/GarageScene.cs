/// <summary>
/// Scene parameters for the garage. The constructor sets sceneName, and the public fields carry the
/// modes, flags and selected car setting.
/// </summary>
public class GarageScene : SceneParams {
	public const string SCENE_NAME = "GarageScene";
	public const string SCENE_FIREBASE_NAME = "screen_garage";

	public Garage.GarageMode garageMode;
	public AppConst.GameMode gameMode = AppConst.GameMode.None;
	public bool toGift = false;
	public bool play = false;
	public bool fromTestCar = false;
	public GameSettings.CarGameSetting selectedCarSetting;

	public GarageScene () {
		this.sceneName = SCENE_NAME;
	}
}
