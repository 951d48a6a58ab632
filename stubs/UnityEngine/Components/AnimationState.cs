// Stand-in for the Unity engine's AnimationState: the playing state of one clip in a legacy Animation.
namespace UnityEngine
{
	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public int layer;

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}
	}
}
