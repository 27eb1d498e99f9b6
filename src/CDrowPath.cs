using UnityEngine;

public class CDrowPath : MonoBehaviour {
	//sinobiyouのスクロールパス　編集用に使う　本編で使わない
	public Transform[] m_Pathpt;
	public CDrowPath()
	{
		
	}

	// Use this for initialization
	void Start () {			
	}
	
	//シーンでパスを描く
	public void OnDrawGizmos()
	{	
		// Drawing needs at least two points; a single point draws nothing.
		if (m_Pathpt == null || m_Pathpt.Length < 1) {
			return;		
		}
		//現在のシーンでパスを描く
		for (int i= m_Pathpt.Length-1; i>=1; --i) {
			Gizmos.DrawLine (m_Pathpt[i].position,m_Pathpt[i-1].position);
		}
	}	
}
