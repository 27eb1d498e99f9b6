using UnityEngine;

public class CSetObjLayer : MonoBehaviour {

	// Use this for initialization
		public string sortingLayerName;
	/// <summary>
	/// Sets the sorting layer on Start so the sprite draws on the layer named in the Inspector.
	/// </summary>
	void Start () {
				renderer.sortingLayerName = sortingLayerName;
	}
}
