using UnityEngine;

public class CDeleteObj : MonoBehaviour 
{
	//敵の弾５はこの設定を使うため
	public  int BulletdestroyId;
	// Use this for initialization
	void Start () {	
	}
	
	/// <summary>
	/// Has no callers in this script, so it is presumably triggered by name, for example from an
	/// animation event.
	/// </summary>
	void DeleteObj()
	{
		Destroy (gameObject);
	}
}
