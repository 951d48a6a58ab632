// Stand-in for small parts of the Unity engine: TextMesh (3D text), SystemInfo (fixed device values), TextAnchor.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public enum NPOTSupport
	{
		None = 0,
		Restricted = 1,
		Full = 2
	}

	public static class SystemInfo
	{
		public static NPOTSupport npotSupport
		{
			get { return NPOTSupport.Full; }
		}

		public static string deviceModel
		{
			get { return "Stand-in Device"; }
		}

		public static string operatingSystem
		{
			get { return "Android OS (stand-in)"; }
		}
	}
}
