/*
 * Opens a quit confirmation window when its object is clicked, pausing the game by setting
 * timeScale to 0 and stopping sound. The left button calls the CMads cleanup and quits; the right
 * button restores time and sound and closes the window.
 */
using UnityEngine;

public class CGameExit : MonoBehaviour
{

    float fr;
    /// <summary>
    /// Screen size is captured once, so the window is centred for the size at creation.
    /// </summary>
    int height = Screen.height, width = Screen.width;
    bool Openif = false;
    public Texture[] guipic;

    // Use this for initialization
    void Start()
    {
        CGameMain.Instance.playsound();
        fr = CGameMain.Instance.InitGUI();

    }

    void OnGUI()
    {

        if (Openif)
        {
            // The 384 by 256 window is scaled by fr and centred on screen.
            GUI.Window(0, new Rect((width - 384 * fr) * 0.5f,
                                   (height - 256 * fr) * 0.5f,
                                   384 * fr, 256 * fr),
                            MyWindow, guipic[0]);

        }

    }
    void MyWindow(int windowID)
    {
        if (GUI.Button(new Rect(32 * fr, 120 * fr, 128 * fr, 64 * fr), string.Empty))
        {
            CMads.Deleteban();
            CMads.DeleteInSter();
            Application.Quit();


        }
        if (GUI.Button(new Rect(224 * fr, 120 * fr, 128 * fr, 64 * fr), string.Empty))
        {
            Time.timeScale = 1;
            Openif = false;
            CGameMain.Instance.playsound();

        }
        // Icons are drawn over the two buttons, which have no labels.
        GUI.DrawTexture(new Rect(72 * fr, 128 * fr, 48 * fr, 48 * fr), guipic[1]);
        GUI.DrawTexture(new Rect(264 * fr, 128 * fr, 48 * fr, 48 * fr), guipic[2]);



    }


    void OnMouseDown()
    {
        if (!Openif)
        {
            Time.timeScale = 0;
            Openif = true;
            CGameMain.Instance.soundstop();
        }


    }
}
