/*
 * Shows a running total as seven digit sprites and rolls it from the previous total up to the new
 * one. Start adds this round's score to the stored total, shows the old digits, keeps the new
 * total's digits in the tmp fields as targets and saves the new total back. Update waits a second,
 * then states 1 to 5 tick lower slots every 0.05 seconds, each carrying into one higher slot until
 * it lands on its target. A tap, or a zero round score, shows the final digits at once.
 */
using UnityEngine;
//显示本场景得分数据,跳转到结算场景
public class CScoretxtEvt : MonoBehaviour {
		/// <summary>
		/// Digit currently shown in each slot, index 0 for ones up to index 6 for millions;
		/// UpdateNum advances these in place.
		/// </summary>
		private int[] m_num = new int[7];
		//加载资源文件中的数字组
		public string resourceName;//图片资源包名称
		private Sprite[] m_Sprite;
		//分别计算数组中每个数字
		private int tmplow;
		private int tmpten;
		private int tmphun;
		private int tmpthound;
		private int tmpwan;
		private int tmpww;
		private int tmpn;

		private float times;
		SpriteRenderer t0;
		SpriteRenderer t1;
		SpriteRenderer t2;
		SpriteRenderer t3;
		SpriteRenderer t4;
		SpriteRenderer t5;
		SpriteRenderer t6;
		int oldTotalScore;
		int newTotalScore;
		/// <summary>
		/// 0 waits, 1 to 5 roll, 6 is finished; 8, set on a tap or a zero round score, falls to the
		/// default branch so Update does nothing.
		/// </summary>
		int state;
		//在开始时初始化分数数据
		void Start () {
		oldTotalScore=CGameMain.Instance.oldScroe;
		newTotalScore=CGameMain.Instance.Scroe+oldTotalScore;
		// The cap keeps the millions digit at most 9, so every digit can index the sprite array,
		// which needs ten sprites in digit order.
		if (newTotalScore >= 9999900) {
				newTotalScore=9999900;
		}
		t0= transform.FindChild ("CoinNum0").GetComponent<SpriteRenderer> ();
		t1= transform.FindChild ("CoinNum1").GetComponent<SpriteRenderer> ();
		t2= transform.FindChild ("CoinNum2").GetComponent<SpriteRenderer> ();
		t3 = transform.FindChild ("CoinNum3").GetComponent<SpriteRenderer> ();
		t4= transform.FindChild ("CoinNum4").GetComponent<SpriteRenderer> ();
		t5= transform.FindChild ("CoinNum5").GetComponent<SpriteRenderer> ();
		t6 = transform.FindChild ("CoinNum6").GetComponent<SpriteRenderer> ();
		m_Sprite = Resources.LoadAll<Sprite>(resourceName);
		//辅助加载
		donum (oldTotalScore);
		m_num[0]=tmplow;
		m_num[1]=tmpten;
		m_num[2]=tmphun;
		m_num[3]=tmpthound;
		m_num[4]=tmpwan;
		m_num[5]=tmpww;
		m_num[6]=tmpn;
		t0.sprite = m_Sprite[tmplow];
		t1.sprite = m_Sprite[tmpten];
		t2.sprite = m_Sprite[tmphun];
		t3.sprite = m_Sprite[tmpthound];
		t4.sprite = m_Sprite[tmpwan];
		t5.sprite = m_Sprite[tmpww];
		t6.sprite = m_Sprite[tmpn];
		donum (newTotalScore);
		CGameMain.Instance.oldScroe=newTotalScore;
		if (CGameMain.Instance.Scroe==0) {
				ActiveOverObj(1,0.5f);
				state=8;
		}
		}
		void OnMouseDown()
		{
				ActiveOverObj(1,0.5f);
				state=8;
				donum (newTotalScore);
				t0.sprite = m_Sprite[tmplow];
				t1.sprite = m_Sprite[tmpten];
				t2.sprite = m_Sprite[tmphun];
				t3.sprite = m_Sprite[tmpthound];
				t4.sprite = m_Sprite[tmpwan];
				t5.sprite = m_Sprite[tmpww];
				t6.sprite = m_Sprite[tmpn];
		}
		// Update is called once per frame
		void Update () {
				switch (state) {
				case 0:
						//为了让数字变化滚动，加入延时时间
						times += Time.deltaTime;
						if (times > 1) {
								// Larger totals have more digits to roll, so they start at a lower
								// state with a longer delay. A total of 0 matches no range, so
								// this check repeats each second.
								if (newTotalScore>0 && newTotalScore<=999) {
										ActiveOverObj(1,1.5f);
										state=5;
								} else if (newTotalScore>999 && newTotalScore<=9999) {
										ActiveOverObj(1,1.8f);
										state=4;
								}else if (newTotalScore>9999 && newTotalScore<=99999) {
										ActiveOverObj(1,2.5f);
										state=3;
								}else if (newTotalScore>99999 && newTotalScore<=999999) {
										ActiveOverObj(1,3f);
										state=2;
								}else if (newTotalScore>999999 && newTotalScore<=9999999) {
										ActiveOverObj(1,4f);
										state=1;
								}
								times = 0;
						}
						break;
				case 1:
						times += Time.deltaTime;
						if (times > 0.05f) {
								UpdateNum (2,9, t2,0);
								UpdateNum (3,9, t3,0);
								UpdateNum (4,9, t4,0);
								// Through &&, slot 6 steps only when slot 5 wraps past 9; its max
								// and reset are both the target, so it stops exactly there.
								// Example: slot 6 at 0, target 1: first carry shows 1, the second
								// would show 2, so it resets to 1 and state becomes 2.
								if (UpdateNum (5,9, t5,0)&&UpdateNum (6,tmpn, t6,tmpn)) {
										state=2;
								}
								times = 0;
						}
						break;
				case 2:
						times += Time.deltaTime;
						if (times > 0.05f) {
								UpdateNum (2,9, t2,0);
								UpdateNum (3,9, t3,0);
								//更新的顺序控制
								if (UpdateNum (4,9, t4,0)
										&&UpdateNum (5,tmpww, t5,tmpww)) {
										state=3;
								}
								times = 0;
						}
						break;
				case 3:
						times += Time.deltaTime;
						if (times > 0.05f) {
								UpdateNum (2,9, t2,0);
								UpdateNum (1,9, t1,0);
								UpdateNum (0,9, t0,0);
								if (UpdateNum (3,9, t3,0)
										&&UpdateNum (4,tmpwan, t4,tmpwan)) {
										state=4;
								}
								times = 0;
						}
						break;
				case 4:
						times += Time.deltaTime;
						if (times > 0.05f) {
								UpdateNum (1,9, t1,0);
								UpdateNum (0,9, t0,0);
								//实时更新
								if (UpdateNum (2,9, t2,0)
										&&UpdateNum (3,tmpthound, t3,tmpthound)) {
										state=5;
								}
								times = 0;
						}
						break;
				case 5:
						times += Time.deltaTime;
						if (times > 0.05f) {
								UpdateNum (0,9, t0,0);
								if (UpdateNum (1,9, t1,0)
										&&UpdateNum (2,tmphun, t2,tmphun)) {
										// The two lowest slots are set straight to their final
										// digit.
										t1.sprite = m_Sprite[tmpten];
										t0.sprite = m_Sprite[tmplow];
										state=6;
								}
								times = 0;
								break;
						}
						break;
				case 6:
						break;
				default:
						break;
				}
		}
		/// <summary>
		/// Adds one to a slot; past maxnum it resets to lownum and returns true, which callers
		/// treat as a carry into the next slot.
		/// </summary>
		bool UpdateNum (int slot,int maxnum,SpriteRenderer t,int lownum) {
				bool back = false;
				if (++m_num [slot] > maxnum) {
						m_num [slot] = lownum;
						back = true;
				}
				t.sprite = m_Sprite [m_num [slot]];
				return back;
		}

		//数据辅助函数
		void donum (int num) {
				//以0位开始依次计算
				{
						// Example for 1234567: tmplow 7, tmpten 6, tmphun 5, tmpthound 4, tmpwan
						// 3, tmpww 2, tmpn 1.
						tmplow = num % 10;
						tmpten = num % 100 / 10; 
						//100-999之间
						tmphun = num % 1000 / 100; 
						//1000-9999之间
						tmpthound = num % 10000 / 1000; 
						//10000-99999之间
						tmpwan = num % 100000 / 10000; 
						//100000-999999之间
						tmpww = num % 1000000 / 100000; 
						tmpn = num / 1000000;
				}
		}
		void ActiveOverObj(int state, float times) 
		{
				// The parameters hide the fields of the same names, so this never changes this
				// object's state or times.
				GameObject.Find("OverSceneObj").GetComponent<COverScene> ().SetSt (state, times);
		}
}
