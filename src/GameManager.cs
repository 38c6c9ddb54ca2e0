using UnityEngine;

/// <summary>
/// Leaves the game scene: back to the menu, or, after a car test drive, back to the garage on the
/// tested car (the garage's earlier mode kept). A multiplayer game leaves its room first.
/// </summary>
public class GameManager : MonoBehaviour {
    public void Exit() {
        PhotonManager photonManager = FindObjectOfType<PhotonManager>();
        if (photonManager != null) {
            photonManager.Disconnect();
        } else if (PhotonNetwork.connected) {
            PhotonNetwork.Disconnect();
        }

        if (GameScene.gameMode == AppConst.GameMode.CarTest) {
            GarageScene previous = AppConst.garageScene;
            AppConst.garageScene = new GarageScene {
                garageMode = previous != null ? previous.garageMode : Garage.GarageMode.Normal,
                gameMode = previous != null ? previous.gameMode : AppConst.GameMode.None,
                play = previous != null && previous.play,
                fromTestCar = true,
                selectedCarSetting = GameScene.testCarSetting
            };
            AppConst.garageScene.LoadSceneAsync();
        } else {
            MenuScene.LoadSceneAsync();
        }
    }
}
