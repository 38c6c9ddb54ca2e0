/*
 * Checks multiplayer through Photon: joining a room from the menu, passing a player car's state to
 * a remote copy, setting up and pausing a remote car, and the test network switch that hands the
 * car to a spline driver. InRoom opens the menu, starts multiplayer and waits two seconds to be in
 * a room, and G finds the current Gameplay on each read. RemoteCopy builds a second instance of
 * the player's car owned by player 2, so the owner side and the remote side of the same code can
 * be compared.
 */
using Host;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
    static HostConsole InRoom()
    {
        var h = HostConsole.Open("MenuScene");
        h.Execute("click PlayMultiplayerButton");
        h.Execute("wait 2");
        return h;
    }

    static Gameplay G { get { return Object.FindObjectOfType<Gameplay>(); } }

    // A second copy of the player's car owned by player 2, as PUN creates it for the other player.
    static Car RemoteCopy(Car player)
    {
        // The prefab is the player car's name without its "PlayerCar_" prefix: for example
        // PlayerCar_Coupe loads Coupe from the car prefabs path.
        var go = (GameObject)Object.Instantiate(Resources.Load<GameObject>(GameSettings.carPrefabsPath + player.name.Replace("PlayerCar_", "")));
        var view = go.GetComponent<PhotonView>();
        view.ownerId = 2;
        // Drag is set to 0.5 here so that a later drag of 1 shows the remote setup overwrote it.
        go.GetComponent<Rigidbody>().drag = 0.5f;
        // Calling OnPhotonInstantiate by hand, with player 2 as sender, runs the setup that a
        // network spawn would run.
        go.GetComponent<CarPhotonViewController>().OnPhotonInstantiate(new PhotonMessageInfo(new PhotonPlayer(2), view));
        return go.GetComponent<Car>();
    }

    [Fact]
    public void MultiplayerJoinsARoomAndThePlayersCarIsMyNetworkCar()
    {
        var h = HostConsole.Open("MenuScene");
        Assert.Contains("+ panel ConnectionLoadingPanel", h.Execute("click PlayMultiplayerButton"));
        Assert.Contains("- panel ConnectionLoadingPanel", h.Execute("wait 2"));
        var car = Object.FindObjectOfType<Gameplay>().playerCar;
        Assert.True(PhotonNetwork.inRoom);
        Assert.Equal("1.0", PhotonNetwork.gameVersion);
        Assert.True(car.photonView.isMine);
        Assert.NotEqual(0, car.photonView.viewID);
        Assert.Equal(Car.Mode.Player, car.mode);
        Assert.NotNull(car.mapMarker.marker);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ARemoteCopyReadsTheOwnersStateInOrderAndReplaysItsInputs()
    {
        InRoom();
        var player = G.playerCar;
        var remote = RemoteCopy(player);
        player.transform.position = new Vector3(5, 0.4f, 9);
        player.transform.rotation = Quaternion.Euler(0, 90, 0);
        player.GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        var c = player.controller;
        c.throttleInput = 0.8f; c.brakeInput = 0.1f; c.steerInput = -0.5f; c.handbrakeInput = 1;

        var info = new PhotonMessageInfo(PhotonNetwork.player, player.photonView);
        var sent = new PhotonStream(true, null);
        player.carPhotonViewManager.OnPhotonSerializeView(sent, info);
        // The owner writes position, rotation and velocity, then throttle, brake, steer and
        // handbrake. The remote reads the same array back in that order.
        Assert.Equal(new object[] { new Vector3(5, 0.4f, 9), Quaternion.Euler(0, 90, 0), new Vector3(10, 0, 0), 0.8f, 0.1f, -0.5f, 1f }, sent.ToArray());
        remote.carPhotonViewManager.OnPhotonSerializeView(new PhotonStream(false, sent.ToArray()), info);
        // One frame lets the remote apply what it read.
        Engine.Frame();

        var r = remote.controller;
        Assert.Equal(new[] { 0.8f, 0.1f, -0.5f, 1f }, new[] { r.throttleInput, r.brakeInput, r.steerInput, r.handbrakeInput });
        // Eased part of the way toward the predicted position, not snapped.
        float x = remote.transform.position.x;
        // The owner was at x 5, so an x between 0.01 and 4.9 means the remote moved toward that
        // position but did not reach it.
        Assert.InRange(x, 0.01f, 4.9f);
    }

    [Fact]
    public void ACopyOwnedByAnotherPlayerIsSetUpAsARemoteCarAndHidesWhilePaused()
    {
        InRoom();
        var remote = RemoteCopy(G.playerCar);

        Assert.Equal(Car.Mode.Remote, remote.mode);
        // A remote copy has no test AI and its map marker is not the player's, yet it still gets
        // both a map marker and a radar marker.
        Assert.Null(remote.ntTestAI);
        Assert.False(remote.mapMarker.isPlayer);
        Assert.NotNull(remote.mapMarker.marker);
        Assert.NotNull(remote.radarMarker);
        Assert.Equal(1f, remote.GetComponent<Rigidbody>().drag);

        // A pause RPC sent to all deactivates the remote car's object.
        remote.photonView.RPC("PausedRPC", PhotonTargets.All, true);
        Assert.False(remote.gameObject.activeSelf);
    }

    [Fact]
    public void TheTestNetworkSwitchHandsTheCarToItsSplineDriverAndBack()
    {
        var h = InRoom();
        var car = G.playerCar;
        var spline = G.mainSpline;
        // This is the distance from the car to the nearest point on the main spline before the
        // switch.
        float before = Vector3.Distance(car.transform.position, spline.Interpolate(spline.GetNearestPointTF(car.transform.position)));
        h.Execute("click TestNetworkButton");
        // After three seconds the input is off, the agent is active, the car is faster than 5 and
        // has come closer to the spline.
        h.Execute("wait 3");
        Assert.False(G.input.enabled);
        Assert.True(car.agent.gameObject.activeSelf);
        Assert.True(car.controller.speed > 5);
        Assert.True(Vector3.Distance(car.transform.position, spline.Interpolate(spline.GetNearestPointTF(car.transform.position))) < before);

        // A second click restores player input and switches off both the agent and the test AI.
        h.Execute("click TestNetworkButton");
        Assert.True(G.input.enabled);
        Assert.False(car.agent.gameObject.activeSelf);
        Assert.False(car.ntTestAI.enabled);
    }
}
