/*
 * Shows the player's name in this GUIText, at font size 30 scaled by CGameMain's InitGUI factor.
 */
using UnityEngine;

public class CBoardname : MonoBehaviour
{

	// Use this for initialization
	void Start () 
    { 
        this.gameObject.guiText.fontSize = (int)(CGameMain.Instance.InitGUI() * 30);
        this.gameObject.guiText.text = CGameMain.Instance.PlayerName;
	}
}
