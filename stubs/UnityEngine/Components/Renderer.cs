// Stand-in for the Unity engine's Renderer family (MeshRenderer, SkinnedMeshRenderer, TrailRenderer):
// nothing is drawn; reading material gives this renderer its own copy, as in the engine.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		Material owned;

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; }
		}

		public Material material
		{
			get
			{
				if (owned == null || owned != shared)
				{
					owned = shared != null ? new Material(shared) : new Material(Shader.Find("Standard"));
					owned.name = (shared != null ? shared.name : "Default-Material") + " (Instance)";
					shared = owned;
				}
				return owned;
			}
			set
			{
				shared = value;
				owned = value;
			}
		}

		internal override void EngineCloned()
		{
			// A clone shares the copied material until it reads material itself.
			owned = null;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class TrailRenderer : Renderer
	{
	}
}
