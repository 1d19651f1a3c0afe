// Stand-in for the Android Native plugin's native popup bridge: no native dialog here; the popup shown is recorded and logged.
using UnityEngine;

public static class AN_PoupsProxy
{
	/// <summary>The last popup shown: title, message and button captions (yes, no or ok).</summary>
	public static string lastTitle;
	public static string lastMessage;
	public static string[] lastButtons = new string[0];
	public static int popupsShown = 0;

	public static void showDialog(string title, string msg, string yes, string no) { show(title, msg, yes, no); }

	public static void showMessage(string title, string msg, string ok) { show(title, msg, ok); }

	static void show(string title, string msg, params string[] buttons)
	{
		lastTitle = title;
		lastMessage = msg;
		lastButtons = buttons;
		popupsShown++;
		Debug.Log("Native popup: " + title + " / " + msg + " [" + string.Join("|", buttons) + "]");
	}
}
