/*
 * Shrinks the object's x scale toward 0.4 and fades its material color toward alpha 0.1,
 * destroying it once ftime*0.7 reaches 1, after about 1.43 seconds.
 */
using UnityEngine;

public class CEnMineExpoled : MonoBehaviour {
	float ftime;
	SpriteRenderer m_Sprit;
	Color m_Color;
	Color m_changeolor;
	float scalfact = 1.0f;
	// Use this for initialization
	void Start () {
		m_Sprit = GetComponent<SpriteRenderer>();
		m_Color = m_Sprit.color;
		m_changeolor = new Color(m_Color.r, m_Color.g, m_Color.b,0.1f);
	}
	
	// Update is called once per frame
	void Update () {
		ftime+=Time.deltaTime;
		// The scale set here is the previous frame's lerp result, so the first frame shows full
		// width.
		transform.localScale = new Vector3(scalfact,1.0f,1.0f);
		scalfact = Mathf.Lerp (scalfact,0.4f,Time.deltaTime*4.0f);
		 renderer.material.color = Color.Lerp(m_Color,m_changeolor,ftime*0.7f);
		if (ftime*0.7f >= 1.0f) {
			Destroy (gameObject);
		}
	}
}
