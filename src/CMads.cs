/*
 * Static bridge from the game to Java methods on the current Android activity; on any other
 * platform each method does nothing. init must run first, because it stores the activity in jo and
 * every other method calls into jo. init also quits the app when the package name is not the
 * expected one. The ad and share calls pass a two-string array to the Java side.
 */
using UnityEngine;
public class CMads
{
	/// <summary>
	/// Set only by init, and null until init has run.
	/// </summary>
	private static AndroidJavaObject jo;

	public CMads ()
	{
	}

	public static void init ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			string packagename = jo.Call<string> ("getPackageName");
			if(packagename != "com.jaltabex.tankcloud"){
				Application.Quit();
			}
		}
	}

	public static void sharding2 ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			// The first entry is an app id and the second is a store page address for the share
			// dialog.
			string[] tParams = new string[2];
			tParams [0] = "YOUR_SHARE_APP_ID";
			tParams [1] = "http://android.myapp.com/myapp/detail.htm?apkName=com.jaltabex.tankcloud";
			jo.Call ("onPress2",tParams);
		}
	}
	public static void sharding(string url)
	{
		if (Application.platform == RuntimePlatform.Android) {
			jo.Call ("onPress",url);
		}
	}

	public static void loadBan ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			// loadBan and loadBan2 send the same ids and differ only in the Java method they call.
			string[] tParams = new string[2];
			tParams [0] = "YOUR_AD_APP_ID";
			tParams [1] = "YOUR_BANNER_POS_ID";
			jo.Call ("initBanner",tParams);
		}
	}
	public static void loadBan2 ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			string[] tParams = new string[2];
			tParams [0] = "YOUR_AD_APP_ID";
			tParams [1] = "YOUR_BANNER_POS_ID";
			jo.Call ("initBanner2",tParams);
		}
	}
	
	public static void loadAds ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			// The second entry names the ad placement; LoadInster passes an interstitial placement
			// instead.
			string[] tParams = new string[2];
			tParams [0] = "YOUR_AD_APP_ID";
			tParams [1] = "YOUR_ADS_POS_ID";
			jo.Call ("Initads", tParams);
		}
	}
	
	public static void Deleteview ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			jo.Call ("closeviews");
		}
	}

	public static void Deleteban ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			jo.Call ("closeBanner");
		}
	}
	public static void DeleteInSter ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			jo.Call ("destroyInster");
		}
	}
	public static void LoadInster ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			string[] tParams = new string[2];
			tParams [0] = "YOUR_AD_APP_ID";
			tParams [1] = "YOUR_INTERSTITIAL_POS_ID";
			jo.Call ("Initads1", tParams);
		}
	}
	public static void Setuser ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			jo.Call ("checkuser");
		}
	}
}
