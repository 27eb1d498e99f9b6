using UnityEngine;
using System.Collections;


public class CNetLife : Photon.MonoBehaviour
{

    public AudioClip[] m_audio;  //碰撞声音

    public Transform Expoled; //爆炸 粒子

    private Color cocp; //正常颜色
    private Color cohit;//撞击颜色

    private Color cononcolor; //客户端正常颜色


   
    void Start()
    {
        cocp = GetComponent<SpriteRenderer>().color;  
        // The hit tint keeps the normal red channel, drops green and blue, and is half
        // transparent.
        cohit = new Color(cocp.r, 0, 0, 0.5f);

        cononcolor = new Color(0.5f, 0.5f, 0.5f, 0.8f);

        // Remote copies use a grey tint so the local player stands out.
        if (!photonView.isMine)
        {
            renderer.material.color = cononcolor;
        }
    }

    void OnTriggerEnter2D(Collider2D hit)
    {
        // Only the owner counts hits, so each hit costs one life on one machine and is then
        // broadcast.
        if (photonView.isMine && hit.tag == "PlayerBulletTag")
        {
            // Skips bullets whose shooter view id is this view's, so a player's own shots do no
            // damage.
            if(hit.GetComponent<CNetBullet>().GetViewId() != photonView.viewID )
            {
                DoCollision();
            }         
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (photonView.isMine && col.gameObject.tag == "PlayerBulletTag")
        {

            if (col.gameObject.GetComponent<CNetBullet>().GetViewId() != photonView.viewID)
            {
                DoCollision();
            }  
            
        }
    }

    public void DoCollision() //碰撞
    {
        CGameMain ums = CGameMain.Instance;

        // Life goes down before the check, so a player with HpLife 1 takes one hit and
        // explodes on the next.
        if ((ums.HpLife = ums.HpLife - 1) < 0) //失败 爆炸
        {
            StartCoroutine(DoPlayer());
        }
        else
        {
            photonView.RPC("DoHit", PhotonTargets.All);
            CGameMain.Instance.SetProgessText(11, CGameMain.Instance.HpLife);
        }
    }

    IEnumerator DoPlayer() //先发送gameover 再删除
    {
        // The wait lets the last hit finish before the explosion RPC and the networked destroy.
        yield return new WaitForSeconds(0.8f);

        photonView.RPC("InitExpoled", PhotonTargets.All);
        CGameMain.Instance.NetReDate();
        PhotonNetwork.Destroy (this.gameObject);

    }

    [RPC]
    void InitExpoled() //通知所有人 播放爆炸位置声音 产生爆炸 奖励
    {
        AudioSource.PlayClipAtPoint(m_audio[1], this.transform.position);
        Instantiate(Expoled, this.transform.position, Quaternion.identity);
    }

    [RPC]
    void DoHit() //通知所有人 播放碰撞位置声音 该表颜色
    {
        AudioSource.PlayClipAtPoint(m_audio[0], this.transform.position);
        renderer.material.color = cohit;
        StartCoroutine(DoColor());
    }

    IEnumerator DoColor()
    {
        yield return new WaitForSeconds(0.1f);

        // After the flash each side restores its own colour: normal for the owner, grey for remote
        // copies.
        if (photonView.isMine)
        {
            this.GetComponent<Renderer>().material.color = cocp;
        }
        else
        {
            this.GetComponent<Renderer>().material.color = cononcolor;
        }
    }

}
