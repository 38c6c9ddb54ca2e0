/*
 * Holds app-wide constants and the shared ProjectData and GarageScene instances, which the static
 * constructor creates before any use of the class.
 */
using UnityEngine;

public static class AppConst {
	public enum GameMode
	{
		None = -1,
		Thief,
		Police,
		Challenge,
		Multiplayer,
		CarTest,
	}

	public static string citySceneName { get { return "CityScene"; } }

	public static ProjectData projectData;
	public static GarageScene garageScene;

	static AppConst()
	{
		projectData = new ProjectData();
		garageScene = new GarageScene();
	}

	public static string GetPhotonGameVersionSettings () {
		return "1.0";
	}
}
