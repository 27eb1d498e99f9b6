/*
 * Moves along the points of a path in a loop while MoveRun is set, changing to a random speed at
 * each point and spawning the eff object every 0.2 seconds. It removes itself at start when
 * Option[9] is 0.
 */
using UnityEngine;

public class CSnareObjEvt : MonoBehaviour {
		public bool MoveRun ;
		public CDrowPath targetPath;
		private int pathIndex=0;
		private float MovSpeed=0.7f;
		private Transform m_Tr;
		public Transform eff;
		float time;
	void Start () {
				if (CGameMain.Instance.Option[9]==0) {
						Destroy (gameObject);
				} else {
						m_Tr = transform;
						MovSpeed = Random.Range (0.7f, 1.5f);
				}
	}
	
	// Update is called once per frame
	void Update () {
				if (MoveRun == true) {
						initeff ();
						m_Tr.position = Vector3.MoveTowards ( m_Tr.position, targetPath.m_Pathpt [pathIndex].position, Time.deltaTime * MovSpeed);
						if (CheckMinDist (0.1f, targetPath.m_Pathpt [pathIndex])) {
								// The modulo sends it back to the first point after the last, so
								// the path repeats; the path needs at least one point.
								pathIndex = (pathIndex + 1) % (targetPath.m_Pathpt.Length);
								MovSpeed = Random.Range (0.7f, 2.2f);
						} 
				}
	}
		void initeff() {
				time = time + Time.deltaTime;
				if (time > 0.2f) {
						Instantiate (eff, m_Tr.position, Quaternion.identity);
						time = 0;
				}
		}
		bool CheckMinDist(float Dist ,Transform target) {
				bool tmpminDisBool = false;
				// Compares squared distance, so a Dist of 0.1 means about 0.32 units.
				float m = (m_Tr.position - target.position).sqrMagnitude;
				if (m <= Dist) {
						tmpminDisBool = true;
				}
				return tmpminDisBool;
		}
}
