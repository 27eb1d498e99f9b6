using UnityEngine;
using System.Collections;

/// <summary>
/// 结算界面: brings up the results screen's onward objects once the score roll-up has ended.
/// </summary>
public class COverScene : MonoBehaviour
{
	// The screen's onward objects, inactive until the roll-up has ended.
	public GameObject[] OverObj;

	/// <summary>
	/// State 1 shows the onward objects once times seconds (the length of the roll-up) have passed.
	/// </summary>
	public void SetSt(int state, float times)
	{
		StartCoroutine (ShowObj (state, times));
	}
	IEnumerator ShowObj (int state, float times)
	{
		yield return new WaitForSeconds (times);
		for (int i=0; i<OverObj.Length; i++)
		{
			OverObj[i].SetActive (state == 1);
		}
	}
}
