/*
 * Loads a banner, using loadBan when the screen is over 500 pixels tall and loadBan2 otherwise,
 * then starts loadAds. Update toggles this object's renderer every 0.3 seconds to make it blink.
 */
using UnityEngine;
using System.Collections;

public class CNetOverEvt : MonoBehaviour {

    private float blinkTime = 0;

    void Start()
    {
        if (Screen.height > 500)
        {
           CMads.loadBan();
        }
        else
        {
            CMads.loadBan2();
        }

        StartCoroutine(Loaded());
    }

    IEnumerator Loaded()
    {
        CMads.loadAds();
        yield return new WaitForSeconds(0.5f);
    }

    void Update()
    {
        if ((blinkTime += Time.deltaTime) > 0.3f)  //闪烁
        {                        
            gameObject.renderer.enabled = !gameObject.renderer.enabled;
            blinkTime = 0;
        }
    }


}
