/*
 * Posts and fetches high scores from a web leaderboard with Unity WWW coroutines. AddHiScore sends
 * one name and score and sets fail from the reply. ReadnewScore downloads a newline- and
 * '|'-separated list and rebuilds HiList. Both calls only start coroutines, so results show up
 * frames later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CBroad : MonoBehaviour 
{	
	private const string privateCode = "DREAMLO_PRIVATE_CODE";
	private const string publicCode = "DREAMLO_PUBLIC_CODE";
	
	private const string webURL = "http://dreamlo.com/lb/";
	
	public Highscore[] HiList;
	public bool fail =false;
	
	void Awake()
	{
		// An empty array, not null, lets readers loop over HiList before any download.
		HiList = new Highscore[0];
	}
	
	void Start () {
	
	}
	
	public void AddHiScore(string username , int hiscore)
	{
		StartCoroutine(SavenewScore(username , hiscore));
	}
	
	IEnumerator SavenewScore(string username , int hiscore)
	{
		WWW www = new WWW(webURL + privateCode + "/add/" + WWW.EscapeURL(username) + "/" + hiscore );
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			if(WWW.EscapeURL(www.text) == "OK")
			{
				fail = false;
			}
			else
			{
				fail = true;
			}
		}
		else
		{
			fail = true;
		}
	}
	
	public void ReadnewScore()
	{
		StartCoroutine(DownLoadScore());
	}
	
	IEnumerator DownLoadScore()
	{
				
		WWW www = new WWW(webURL + publicCode + "/pipe/");
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			FormatHiscore(www.text);
		}
	}
	
	void FormatHiscore(string textStream)
	{
		string[] entries = textStream.Split(new char[] {'\n'} , StringSplitOptions.RemoveEmptyEntries);
		HiList = new Highscore[entries.Length];
		for( int i = 0 ; i < entries.Length ; i++)
		{
			// Each line needs at least five '|' fields with an integer second field; otherwise an
			// exception ends the coroutine, and the remaining HiList slots keep default values.
			string[] entryInfo = entries[i].Split(new char[] {'|'});
			string username = entryInfo[0];
			int hiscore = int.Parse(entryInfo[1]);
			string time = entryInfo[4];
			
			HiList[i] = new Highscore(username,hiscore,time);
			
		}
	}
	
}

public struct Highscore
{
	public string username;
	public int hiscore;
	public string time;
	
	public Highscore(string _username , int _hiscore , string _time)
	{
		username = _username;
		hiscore = _hiscore;
		time = _time;
	}
}
