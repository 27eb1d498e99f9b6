/*
 * Fades a sprite out and then destroys its object: after a delay a flag turns on, and each frame
 * then lerps the material color from its start color toward the same color at zero alpha.
 */
using UnityEngine;
using System.Collections;

public class CColorAlphaCtrl : MonoBehaviour {
	public float Alphatime;
	SpriteRenderer sprieColor;
	Color m_Color;
	Color m_Bfcolor;
	float ctime;
	bool isalpha;

	// Use this for initialization
	void Start () {	
		sprieColor = GetComponent<SpriteRenderer>();
		m_Color = sprieColor.color;
		m_Bfcolor = new Color(m_Color.r, m_Color.g, m_Color.b,0.0f);
		StartCoroutine(SetTrue());
	}

	IEnumerator SetTrue() {
		if (Alphatime == 0) {
			// A zero delay is replaced by a random wait between 15.1 and 25.5 seconds.
			Alphatime = Random.Range (15.1f, 25.5f);
		}
		yield return new WaitForSeconds (Alphatime);
		isalpha = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (isalpha) {
			ctime += Time.deltaTime;
			// ctime*0.5 reaches 1 after two seconds, when alpha reaches 0 and the object is
			// destroyed.
			renderer.material.color = Color.Lerp (m_Color, m_Bfcolor, ctime*0.5f);
			if (renderer.material.color.a <= 0.0f) {
				Destroy (gameObject);		
			}
		}
	}
}
