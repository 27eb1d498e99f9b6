/*
 * Counts a two-digit number up on two child sprites, with a sound per step, until it reaches this
 * slot's value in CGameMain.Instance.enemyId. A state value drives Update: -1 waits 0.5 s, 0 steps
 * the units digit every 0.1 s through whole tens via UpdateNum, 1 steps it every 0.3 s up to the
 * final units value, and 2 stops.
 */
using UnityEngine;

public class CDeadNumCtrl : MonoBehaviour {
	public string resourceName;
	public int numId;
	public Sprite[] Image;
	public AudioClip m_sound;

	int enemyNum;
	int midNum;
	int lastNum;
	int enmediumNum;
	int lastindex;
	float ftime;
	SpriteRenderer spriteNum0;
	SpriteRenderer spriteNum;
	Sprite[] allsprite;
	int stuseId = -1;
	Transform num0tran;
	Transform numtran;
	// Use this for initialization
	void Start () {
		enemyNum = CGameMain.Instance.enemyId[numId];
		// The sprite index is offset by one from numId, so Image needs at least numId+2 entries.
		GetComponent<SpriteRenderer>().sprite = Image[numId+1];
		if (enemyNum <= 0) {
			this.enabled = false;		
		} else {
			num0tran = transform.FindChild("Num0");
			numtran = transform.FindChild("Num");
			spriteNum0 = num0tran.GetComponent<SpriteRenderer>();
			spriteNum = numtran.GetComponent<SpriteRenderer>();
			allsprite = Resources.LoadAll<Sprite>(resourceName);
			midNum = enemyNum % 10;
			// For example, 37 gives midNum 7 and lastNum 3; a count under 10 skips straight to
			// state 1.
			lastNum = enemyNum / 10;
			if (lastNum == 0) {
				stuseId = 1;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch (stuseId) {
		case -1:
			ftime +=Time.deltaTime;
			if(ftime > 0.5f) {
				stuseId = 0;
				ftime = 0;
			}
			break;
		case 0:
			ftime+=Time.deltaTime;
			if(ftime > 0.1f) {
				AudioSource.PlayClipAtPoint(m_sound,transform.position);
				UpdateNum();
				ftime=0;
			}
			break;
		case 1:
			ftime+=Time.deltaTime;
			if (ftime > 0.3f) {
				if (++enmediumNum >= midNum) {
					enmediumNum = midNum;
					stuseId = 2;
				}
				AudioSource.PlayClipAtPoint(m_sound,transform.position);
				spriteNum0.sprite = allsprite[enmediumNum];
				ftime = 0.0f;
			}
			break;
		}
	}

	public void UpdateNum() {
		// Each wrap past 9 raises the tens digit; once it reaches lastNum, state 1 takes over to
		// finish the units digit from 0.
		if (++enmediumNum > 9) {
			enmediumNum = 0;
			if (++lastindex >= lastNum) {
				lastindex = lastNum;
				stuseId = 1;
			}
			spriteNum.sprite = allsprite[lastindex];
		}
		spriteNum0.sprite = allsprite[enmediumNum];
	}
}
