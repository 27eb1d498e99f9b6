/*
 * Makes a clickable arrow that shifts targetobj sideways by dist and moves the BulletdestroyId
 * counter on its CDeleteObj within minnum to maxnum. A left arrow raises the id and moves the
 * target left, and a right arrow lowers it and moves the target right. Each frame, the arrow shows
 * Image[1] while the counter sits at this arrow's limit, and Image[0] otherwise. Each accepted
 * click flashes a tint for 0.1 s and plays a sound.
 */
using UnityEngine;
using System.Collections;

public class CArrowEvt : MonoBehaviour
{
    public Sprite[] Image;
    public Transform targetobj;
    public bool IsLeft = false;
    public float dist = 3.2f;
    public int minnum = 0;
    public int maxnum = 4;

    public AudioClip m_audio;

    private CDeleteObj m_del;
    private SpriteRenderer m_spRender;
    private Color initcolor;
    private Color clickcolor;

    // Use this for initialization
	void Start ()
	{
	    m_spRender = GetComponent<SpriteRenderer>();
	    m_del = targetobj.GetComponent<CDeleteObj>();
	    initcolor = GetComponent<SpriteRenderer>().color;
	    // The click tint keeps the red channel, zeroes green and blue, and uses half alpha.
	    clickcolor = new Color(initcolor.r, 0, 0, 0.5f);


	}
	
	// Update is called once per frame
	void Update () 
    {
		if(IsLeft){
            m_spRender.sprite = Image[m_del.BulletdestroyId == maxnum ? 1 : 0];
        }else{
            m_spRender.sprite = Image[m_del.BulletdestroyId == minnum ? 1 : 0];
        }
	
	}

    void OnMouseDown()
    {
        if (IsLeft)
        { 
            // At the limit the step is undone and nothing else happens. With maxnum 4, a click at
            // 4 goes to 5, is set back to 4, and the target stays put.
            if (++m_del.BulletdestroyId > maxnum)
            {
                m_del.BulletdestroyId = maxnum;
            }
            else{
                // Only x is kept; y and z are reset to 0.
                targetobj.position = new Vector3(targetobj.position.x-dist, 0, 0);
                SetClickColor();
                AudioSource.PlayClipAtPoint(m_audio, transform.position);
            } 
            
        }else{
            if (--m_del.BulletdestroyId < minnum)
            {
                m_del.BulletdestroyId = minnum;
            }else{
                targetobj.position = new Vector3(targetobj.position.x+dist, 0, 0);
                SetClickColor();
                AudioSource.PlayClipAtPoint(m_audio, transform.position);
            }  
        }
    }

    void SetClickColor()
    {
        renderer.material.color = clickcolor;
        StartCoroutine(DoColor());
    }

    IEnumerator DoColor()
    {
        yield return new WaitForSeconds(0.1f);
        renderer.material.color = initcolor;
    }
}
