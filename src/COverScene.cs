using UnityEngine;
using System.Collections;

/// <summary>
/// 结算界面: brings up the results screen's onward objects once the score roll-up has ended.
/// </summary>
public class COverScene : MonoBehaviour
{
	public void SetSt(int state, float times)
	{
	}
}
