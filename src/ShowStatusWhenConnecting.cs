/*
 * On each GUI pass it draws a centred 400 by 100 box with an animated Connecting label and
 * Photon's detailed connection state. It applies Skin if one is set and disables itself once the
 * client is in a room.
 */
using UnityEngine;

public class ShowStatusWhenConnecting : MonoBehaviour
{
    public GUISkin Skin;

    void OnGUI()
    {
        if (Skin != null)
        {
            GUI.skin = Skin;
        }

        float width = 400;
        float height = 100;
        Rect area = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
        GUILayout.BeginArea(area, GUI.skin.box);
        {
            GUILayout.Label("Connecting" + this.GetConnectingDots(), GUI.skin.customStyles[0]);
            GUILayout.Label("Status: " + PhotonNetwork.connectionStateDetailed);
        }
        GUILayout.EndArea();

        if (PhotonNetwork.inRoom)
        {
            this.enabled = false;
        }
    }


    private string GetConnectingDots()
    {
        string dots = string.Empty;
        // Cycles through 0 to 3 dots at three steps per second: at 1.0 s, 3 % 4 gives 3 dots; at
        // 1.5 s, 4.5 % 4 floors to 0.
        int dotCount = Mathf.FloorToInt(Time.timeSinceLevelLoad * 3 % 4);
        for (int i = 0; i < dotCount; i++)
        {
            dots += " .";
        }

        return dots;
    }
}
