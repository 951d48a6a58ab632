// Stand-in for the Unity engine's physics components (Collider, BoxCollider, Rigidbody, CharacterJoint):
// values only, no simulation; a BoxCollider's bounds follow its transform.
namespace UnityEngine
{
	public class Collider : Component
	{
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class CharacterJoint : Component
	{
		public bool enableProjection;
	}
}
