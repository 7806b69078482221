/*
 * Opens the Android share sheet through a Java plugin. It passes the current activity, a subject,
 * and the body text followed by the store link. The using declarations release the Java references
 * when the method ends.
 */
using UnityEngine;

public class LSUtils
{
	private static string subject = "Share To";
	private static string body = "OMG!!This game is very interesting!Come and play with me!!\n\n";
	private static string downUrl = "https://play.google.com/store/apps/details?id=com.example.popstar";

	public static void CallShareApp()
	{
		using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); //固定写法
		using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); //固定写法

		using AndroidJavaClass jcShare = new AndroidJavaClass("com.aldato.lsplugin.LSPlugin");
		using AndroidJavaObject subjectText = new AndroidJavaObject("java.lang.String", subject), bodyText = new AndroidJavaObject("java.lang.String", body+downUrl);
		// Java string objects are built explicitly so the plugin receives its arguments as Java
		// strings.
		jcShare.CallStatic("shareText",jo, subjectText, bodyText);
	}
}
