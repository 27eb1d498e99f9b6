/*
 * Plays a clip and stops the level's sound, moves the text up to y = 0.5, waits three seconds and
 * then loads OverScene. Stage 2 does nothing, so the load starts only once.
 */
using UnityEngine;

public class CGameOver : MonoBehaviour {
	public AudioClip m_audio;//声音剪辑.
	private int stage=0;
	private float times=0;
	
	//初始化.
	void Start () 
	{
		AudioSource.PlayClipAtPoint(m_audio, transform.position);
		GameObject.Find ("LevelControl").GetComponent<CLevelControl>().BsStop();
	}
	
	//每一帧执行一次.
	void Update () {
		switch (stage) 
		{
		case 0:
			transform.Translate(Vector3.up* 4 * Time.deltaTime);
			if(transform.position.y>0.5f)
			{
				transform.position=new Vector3(0,0.5f,0);
				stage=1;
			}
			break;
		case 1:
			times+=Time.deltaTime;
			if(times>3f)
			{
				times=0;
				stage=2;
				Application.LoadLevelAsync ("OverScene");		//加载地图数据至新地图
			}		
			break;
		}
	}
}
