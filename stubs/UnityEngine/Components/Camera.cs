// Stand-in for the Unity engine's Camera: Camera.main by the "MainCamera" tag, Render draws nothing,
// WorldToViewportPoint a plain perspective (or orthographic) projection with the screen's aspect.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		static Camera cachedMain;
		static int cachedFrame = -1;

		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				if (cachedFrame != Time.frameCount || cachedMain == null || !cachedMain.isActiveAndEnabled || !cachedMain.CompareTag("MainCamera"))
				{
					cachedMain = null;
					foreach (Camera c in FindObjectsOfType<Camera>())
					{
						if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
						{
							cachedMain = c;
							break;
						}
					}
					cachedFrame = Time.frameCount;
				}
				return cachedMain;
			}
		}

		/// <summary>
		/// Unlike Unity, the aspect here cannot be set and ignores targetTexture and the viewport
		/// rect; it is always screen width over screen height.
		/// </summary>
		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public void Render()
		{
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			float halfHeight = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (halfHeight == 0f)
			{
				return new Vector3(0.5f, 0.5f, p.z);
			}
			return new Vector3(p.x / (halfHeight * aspect) * 0.5f + 0.5f, p.y / halfHeight * 0.5f + 0.5f, p.z);
		}
	}

	public sealed class Projector : Behaviour
	{
		public float farClipPlane = 100f;
	}
}
