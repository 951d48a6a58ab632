// Stand-in for small parts of the Unity engine: TextMesh (3D text), SystemInfo (fixed device values), TextAnchor.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		MiddleLeft = 3,
		MiddleRight = 5
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
	}

	public enum NPOTSupport
	{
		None = 0,
		Full = 2
	}

	public static class SystemInfo
	{
		public static NPOTSupport npotSupport
		{
			get { return NPOTSupport.Full; }
		}
	}
}
