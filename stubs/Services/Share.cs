// Stand-in for the native share plug-in (Share.ShareImage): prints what would be handed to the
// system's share sheet; fails when the file to share is missing.
using System.IO;
using UnityEngine;

public static class Share
{
	public static bool ShareImage(string title, string subject, string text, string file, string type)
	{
		if (string.IsNullOrEmpty(file) || !File.Exists(file))
		{
			Debug.LogError("Share failed: no file to share (" + file + ")");
			return false;
		}
		Debug.Log("Share " + type + ": title \"" + title + "\", subject \"" + subject + "\", text \"" + text + "\", file " + file);
		return true;
	}
}
