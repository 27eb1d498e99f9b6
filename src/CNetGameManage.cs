/*
 * Runs one networked match between a host and a client: each side spawns its own player at a
 * random start point for its role, and the host picks the background clip index and sends it to
 * the client by RPC. Update drives the match through the evt states. On the host, the object's x
 * scale shrinks as a countdown; the host streams that scale and hostLost, and the client eases
 * toward them. Win, loss, opponent leaving and a double press of the stop button each end in
 * disconnecting or leaving the room, which loads NetOverScene.
 */
using UnityEngine;
using System.Collections;


public class CNetGameManage : Photon.MonoBehaviour
{

    public AudioClip[] m_audio;  //背景声音
    public Transform ptobjs; //初始位置
    public Transform[] wintxt; // 赢家文字

    /// <summary>
    /// 0 waits before play, 1 plays, 2 won, 3 lost or opponent gone; 4 and 100 have no Update case,
    /// so the state machine idles there.
    /// </summary>
    private int evt = 0; // 状态开关

    private int snid = 0; //背景音乐序号

    private int stopPressCount = 0; //点击暂停次数 

    private float stopPressTime = 0;

    private bool hostLost = false;

    /// <summary>
    /// Used two ways: as an elapsed-time counter in cases 0, 2 and 3, and as the shrink rate per
    /// second in case 1 after being set to 0.004.
    /// </summary>
    private float Okp = 0.006f; //距离

    /// <summary>
    /// Only the host changes this; it runs from 1 down to a floor of 0.01.
    /// </summary>
    private float losc = 1f; //大小比例

    private Vector3 synmesc = Vector3.one; //主机告诉从机的坐标

	void Start ()
	{
        CGameMain.Instance.soundstop();
        // Starts the clip for snid 0 on every machine; Setsoundid changes which clip the loop
        // restart plays.
        audio.clip = m_audio[snid];
        audio.Play();        

        StartCoroutine(Loaded());

        CMads.Deleteban();
	}

    IEnumerator Loaded()
    {
        InitData();

        yield return new WaitForSeconds(0.5f);  //等待条件完成后 再进行之后的操作
    }

    public void InitData()
    {
        CGameMain.Instance.FindNumObj(); // 查找对象 添加到数据表

        if(PhotonNetwork.isMasterClient) //主机
        {
            InitPlayer();
            // The integer overload excludes the upper bound, so ord is a valid index from 0 to
            // Length-1.
            int ord = Random.Range(0,m_audio.Length);  //生成一个随机数
            snid = ord;
            photonView.RPC("Setsoundid", PhotonTargets.Others, ord); // 将序号告诉从机
        }
        else //从机
        {
            InitPlayerL();
        }
    }

    public void Checkwin() //产生游戏赢家
    {
        Initwintxt(1); // 产生赢家文字
        evt = 2;
    }

    [RPC]
    void Setsoundid(int id) //将序号告诉从机
    {
        snid = id;
    }

    void Initwintxt(int id) //产生赢家文字
    {
        Instantiate(wintxt[id], Vector3.zero, Quaternion.identity);
    }

    private void InitPlayer()  //主机初始位置
    {
        int ord = Random.Range(0, 4); //4个随机点

        Transform tpt = ptobjs.FindChild("StartPtUp");

        // Both left points keep direction 2 (case 3 rewrites ord), so SetDir receives 0, 1, 2 or
        // 2.
        switch (ord)
        {
            case 1:
                tpt = ptobjs.FindChild("StartPtDown");
                break;
            case 2:
                tpt = ptobjs.FindChild("StartPtLeft");
                break;
            case 3:
                ord = 2;
                tpt = ptobjs.FindChild("StartPtLeft0");
                break;
        }

        GameObject gm = PhotonNetwork.Instantiate("NetPlayer", tpt.position, Quaternion.identity, 0);
        gm.GetComponent<CNetPlayer>().SetDir(ord, tpt.position);

    }

    private void InitPlayerL() //从机初始位置
    {
        int ord = Random.Range(0, 4);

        Transform tpt = ptobjs.FindChild("StartPtUpL");

        // Both right points use direction 3 (case 2 rewrites ord), so SetDir receives 0, 1, 3 or
        // 3.
        switch (ord)
        {
            case 1:
                tpt = ptobjs.FindChild("StartPtDownL");
                break;
            case 2:
                ord = 3;
                tpt = ptobjs.FindChild("StartPtRightL");
                break;
            case 3:
                tpt = ptobjs.FindChild("StartPtRightL0");
                break;
        }

        GameObject gm = PhotonNetwork.Instantiate("NetPlayer", tpt.position, Quaternion.identity, 0);
        gm.GetComponent<CNetPlayer>().SetDir(ord, tpt.position);

    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Field order must match on both sides: scale first, then hostLost.
        if (stream.isWriting)
        {
            // 我们拥有这个对象 发送数据给其他人
            stream.SendNext(transform.localScale);
            stream.SendNext(hostLost); 
        }
        else
        {
            // 接受数据
            synmesc = (Vector3)stream.ReceiveNext();
            hostLost = (bool)stream.ReceiveNext();

        }
    }

	void Update ()
	{
        switch (evt)
        {
            case 0:
                // Okp starts at 0.006, so this wait is just under 4 seconds.
                if ((Okp += Time.deltaTime) > 4) //等待开始
                {
                    // At 0.004 per second, losc goes from 1 to 0.01 in 0.99 / 0.004 ≈ 247.5
                    // seconds.
                    Okp = 0.004f;
                    evt = 1;

                }

                break;

            case 1:

                if (!audio.isPlaying) //播放背景音乐
                {
                    soundBgLoop();
                }

                if (PhotonNetwork.isMasterClient)
                {
                    transform.localScale = new Vector3(losc, 1, 1);
                    if ((losc -= Okp * Time.deltaTime) <= 0.01f)
                    {
                        losc = 0.01f;
                        // hostLost is streamed to the client, so both sides know the host lost on
                        // time.
                        hostLost = true;
                        DisablePlayerColliders(); // 取消碰撞体积
                        Initwintxt(2); //产生失败者文字  
                        evt = 3;
                    }                    
                }
                else
                {
                    // Each frame closes about Time.deltaTime * 10 of the gap to the streamed
                    // scale, so the client follows smoothly rather than jumping.
                    transform.localScale = Vector3.Lerp(transform.localScale, synmesc, Time.deltaTime * 10);
                }

                if (stopPressCount > 0) // 请求结束中 疯狂点击强制结束
                {
                    // The count resets 1.2 seconds after the first press, so the second press must
                    // land within that window to force an exit.
                    if ((stopPressTime += Time.deltaTime) > 1.2f)
                    {
                        stopPressTime = 0;
                        stopPressCount = 0;
                    }
                }

                break;

            case 2: // 赢

                // Okp is not reset on entering this case; coming from case 1 it holds about 0.004,
                // so the wait is roughly 3.5 seconds.
                if ((Okp += Time.deltaTime) > 3.5f)
                {
                    Okp = 0.0f;                    
                    // Disconnecting triggers OnDisconnectedFromPhoton, which loads NetOverScene.
                    PhotonNetwork.Disconnect();
                    evt = 4;
                }

                break;            

            case 3: // 输

                if ((Okp += Time.deltaTime) > 3.5f)
                {
                    // Leaving triggers OnLeftRoom, which loads NetOverScene.
                    PhotonNetwork.LeaveRoom();
                    Okp = 0.0f;
                    evt = 4;
                }

                break;            
        }
	}

    void DisablePlayerColliders() //取消玩家碰撞体积
    {
        GameObject[] gb = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject bl in gb)
        {
            bl.collider2D.enabled = false;
        }
    }

    void soundBgLoop()
    {
        float soubg = 0;
        // Sets the restart offset for each clip index; any snid above 9 uses the default.
        switch (snid)
        {
            case 0:
                soubg = 5.04f;  //开始播放音乐时间
                break;
            case 1:
                soubg = 5.027f;  //开始播放音乐时间
                break;
            case 2:
                soubg = 5.038f;  //开始播放音乐时间
                break;
            case 3:
                soubg = 5.05f;  //开始播放音乐时间
                break;
            case 4:
                soubg = 7.5f;
                break;
            case 5:
                soubg = 5.272f;
                break;
            case 6:
                soubg = 5.04f; 
                break;
            case 7:
                soubg = 5.032f;
                break;
            case 8:
                soubg = 5.032f;
                break;
            case 9:
                soubg = 5.032f;
                break;
            default:
                soubg = 5.04f;  //开始播放音乐时间
                break;
        }
        audio.clip = m_audio[snid];
        // The restart skips the opening of the clip; for example, snid 4 resumes 7.5 seconds in.
        audio.time = soubg;
        audio.Play();
    }


    void OnDisconnectedFromPhoton() //从服务器断开
    {
        Application.LoadLevel("NetOverScene");
    }
    void OnLeftRoom() //从房间断开
    {
        PhotonNetwork.LoadLevel("NetOverScene");
    }

    void OnMasterClientSwitched(PhotonPlayer newMasterClient) //主机跳出房间
    {
        // Here hostLost is true only if the host already lost on time, which decides between loser
        // and winner text.
        if (hostLost) //自己是失败者
        {
            Initwintxt(2); 
        }
        else  //主机不是失败者
        {
            Initwintxt(0); 
        }
        // Case 3 then leaves the room after its delay.
        evt = 3;
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer other) //从机通过跳出按钮断开
    {
        if (hostLost)
        {
            Initwintxt(2); 
        }
        else
        {
            Initwintxt(0); 
        }
        evt = 3;
    }


    /// <summary>
    /// Stopping the audio and setting evt 4 leaves Update with no matching case, so the music is
    /// not restarted and the timers stop.
    /// </summary>
    public void BsStop()
    {
        audio.Stop();
        evt = 4;
    }

    void OnEnable()
    {
        //注册按钮事件  
        EasyButton.On_ButtonDown += On_ButtonDown;

    }

    void OnDisable()
    {
        EasyButton.On_ButtonDown -= On_ButtonDown;
    }


    /// <summary>
    /// Removing a handler that is no longer subscribed does nothing for a C# event, so running both
    /// OnDisable and OnDestroy causes no problem.
    /// </summary>
    void OnDestroy()
    {
        //移除事件  
        EasyButton.On_ButtonDown -= On_ButtonDown;
    }

    void On_ButtonDown(string buttonName)
    {
        //自己输不要根本无法退出  

        if (evt > 0 && buttonName == "BtnStop")
        {
            stopPressCount += 1;
            if (stopPressCount >= 2) //两次点击
            {
                PhotonNetwork.Disconnect();
                // 100 matches no Update case; the disconnect callback then loads NetOverScene.
                evt = 100;
            }
            else
            {
                Instantiate(wintxt[3], Vector3.zero, Quaternion.identity);
            }
        }
    }

}
