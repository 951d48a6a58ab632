// Stand-in for the Unity engine's math types: Touch (one finger on the screen) and TouchPhase; the host sets every field but fingerId.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}
}
