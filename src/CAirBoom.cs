/*
 * After about 0.55 seconds, spawns two randomly picked ground-blast effects near its position,
 * each with a random z rotation, and then destroys its own object.
 */
using UnityEngine;


/// <summary>
/// 空对地武器爆炸技能
/// </summary>
public class CAirBoom : MonoBehaviour {

    //地面爆炸效果
    public Transform[] eff;
    private float th;

    // Use this for initialization
    void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update () {

        if ((th += Time.deltaTime) > 0.55f)
        {
            int num = 0;
            int whch = 0;
            float disRand = 0;
            Vector3 lpt = Vector3.zero;
            for (int i = 0; i < 2; i++)
            {
                num = Random.Range(0, 359);
                whch = Random.Range(0, eff.Length);
                disRand = Random.Range(-2.1f, 2.1f);
                // One random offset is added to both x and y, so each blast lands on the diagonal
                // through the position, within 2.1 units of it.
                lpt = new Vector3(transform.position.x + disRand, transform.position.y + disRand, 0);
                Instantiate(eff[whch], lpt, Quaternion.Euler(0, 0, num));

            }
            th = 0;
            Destroy(gameObject);
        }
        
	}
}
