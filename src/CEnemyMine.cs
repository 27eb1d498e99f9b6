/*
 * Explodes after a random 3.5–5.5 s (playing m_audio) or when a Player-tagged collider enters its
 * trigger, spawning Expoled effects and then destroying itself.
 */
using UnityEngine;
using System.Collections;

public class CEnemyMine : MonoBehaviour {
    public Transform[] Expoled;
    public AudioClip m_audio;
    void Start() {

        StartCoroutine(DoBulletTime());
    
    }

    IEnumerator DoBulletTime() {
        yield return new WaitForSeconds(Random.Range(3.5f, 5.5f));
        AudioSource.PlayClipAtPoint(m_audio, Vector3.zero);
        DoHitEvt();
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag == "Player")
        {
            DoHitEvt();
        }
    }

    void DoHitEvt() {
        // Uses Expoled[0..3], rotated 0°, 90°, 180° and 270°, so the array needs at least four
        // entries.
        for (int i = 0; i < 4; i++)
        {
            Instantiate(Expoled[i], transform.position, Quaternion.Euler(0f, 0f, i * 90));
        }
        Destroy(gameObject);
    
    }

}
