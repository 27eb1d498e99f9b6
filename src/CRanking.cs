/*
 * Shows an online high-score list for the current mode. Placeholder rows appear at once, the
 * matching board object is asked to read scores, and after a fixed wait its HiList fills the child
 * text rows. An empty list shows a failure message and arms a click-to-retry that repeats the same
 * sequence. A filled list enables horizontal dragging of the panel within a clamped range.
 */
using UnityEngine;
using System.Collections;

public class CRanking : MonoBehaviour {
	
	public Transform[] info ;
	GameObject Broad;
	
	
	bool canDrag=false ;
	bool canRetry=false;	
	float newX;
	float mouseX;
	
	Highscore[] hi; 
	
	void Start () {
		StartCoroutine(InitListText());
		hi = new Highscore[0];
		// Only modes 0 to 2 find a board; any other value leaves Broad null and the list never
		// loads.
		switch(CGameMain.Instance.modevelu)
		{
			case 0:
				Broad=GameObject.Find("BoradObj0");
				Broad.GetComponent<CBroad>().ReadnewScore();
				this.GetList();
				break;
			case 1:
				Broad=GameObject.Find("BoradObj1");
				Broad.GetComponent<CBroad1>().ReadnewScore();
				this.GetList();
				break;
			case 2:
				Broad=GameObject.Find("BoradObj2");
				Broad.GetComponent<CBroad2>().ReadnewScore();
				this.GetList();
				break;
			
		}
		
	}
	
	void Update () {
		
		if(canDrag)
		{
			if(Application.platform==RuntimePlatform.Android){
				this.MoveScreen();
					
			}else{
				this.TapMoveScreen();	
			}
			
		}
		
	}
	void CheckFrame()
	{
		
		// Keeps x within [-2.7, 0] and pins y and z to 0, so a drag to -3.1 lands at -2.7.
		var posX=Mathf.Clamp(transform.position.x,-2.7f,0);
		transform.position=new Vector3(posX,0,0);
		
	}	
	
	void MoveScreen()
	{
		if(Input.touchCount==0)return;
		if(Input.touchCount==1 && Input.touches[0].phase==TouchPhase.Moved)
		{
			// Only a single moving touch pans; its pixel delta is scaled by frame time and 0.4.
			newX=Input.touches[0].deltaPosition.x*Time.deltaTime*0.4f;
			transform.Translate(newX,0,0);	
			CheckFrame();
		}
	}
	void TapMoveScreen()
	{
		if(Input.GetMouseButton(0))		
		{
			mouseX=Input.GetAxis("Mouse X");
			if(mouseX !=0)
			{
				newX=mouseX*Time.deltaTime*5;
				transform.Translate(newX,0,0);	
			}
			
			CheckFrame();
			
		}
	
	}
	IEnumerator InitListText()
	{
			
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).guiText.text= (i+1).ToString()+".服务器连接中/please wait a moment...";						
			transform.GetChild(i).guiText.fontSize=(int)(CGameMain.Instance.InitGUI()*30);
		}
		yield return new WaitForSeconds(0.5f);
	}
	
	void GetList()
    {
  
        StartCoroutine(ReLoadList());

    }

    IEnumerator ReLoadList()
    {

        // Nothing here waits for ReadnewScore to finish; HiList is simply read after a fixed 4.5
        // s.
        yield return new WaitForSeconds(4.5f);
        switch (CGameMain.Instance.modevelu)
        {
            case 0:
                hi = Broad.GetComponent<CBroad>().HiList ;
                break;
            case 1:
                hi = Broad.GetComponent<CBroad1>().HiList ;
                break;
            case 2:
                hi = Broad.GetComponent<CBroad2>().HiList ;
                break;
        }
        

        int i = 0;
        if (hi.Length == 0)
        {
            for (i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).guiText.text = (i + 1).ToString() + ".网络连接失败/Link to server failed...";
            }
            canRetry = true;
            Instantiate(info[1]);
        }
        else
        {
            Instantiate(info[0]);

            canDrag = true;
            for (i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).guiText.text = (i + 1).ToString() + ".";
                

                // hi is indexed by child position, so the list must have at least as many entries
                // as there are rows.
                transform.GetChild(i).guiText.text += hi[i].username + ":" + hi[i].hiscore + "-" + hi[i].time;

               
                // The row matching PlayerName gets full red and green with no blue.
                if (hi[i].username == CGameMain.Instance.PlayerName)
                    transform.GetChild(i).guiText.color = new Color(255, 255, 0);
                
            }
        }

    }
	
	
	void OnMouseDown()
	{
		if(canRetry)
		{
			StartCoroutine(InitListText());
			switch(CGameMain.Instance.modevelu)
			{
				case 0:
					Broad.GetComponent<CBroad>().ReadnewScore();
					this.GetList();
					break;
				case 1:
					Broad.GetComponent<CBroad1>().ReadnewScore();
					this.GetList();
					break;
				case 2:
					Broad.GetComponent<CBroad2>().ReadnewScore();
					this.GetList();
					break;
				
			}
			// Cleared so further clicks start no extra loads until the next failure sets it again.
			canRetry=false;
		}
		
	}
}
