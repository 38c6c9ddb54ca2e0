/*
 * Shows, top centre, Photon's server timestamp minus the local tick count, with a button that asks
 * Photon to fetch the timestamp again.
 */
using System;
using UnityEngine;

public class ServerTime : MonoBehaviour
{
	private void OnGUI()
	{
		GUILayout.BeginArea(new Rect(Screen.width/2 - 100, 0, 200, 30));
		GUILayout.Label(string.Format("Time Offset: {0}", PhotonNetwork.ServerTimestamp - Environment.TickCount));

		if (GUILayout.Button("fetch"))
		{
			PhotonNetwork.FetchServerTimestamp();
		}

		GUILayout.EndArea();
	}
}
