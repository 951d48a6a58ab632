// Stand-in for the Unity engine's EventSystem and UIBehaviour: EventSystem.current is the first enabled one;
// IsPointerOverGameObject answers what the host sets in EventSystem.PointerOverUI (no hit testing here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public class EventSystem : UIBehaviour
	{
		static List<EventSystem> enabledSystems = new List<EventSystem>();

		// Set by the host: whether the pointer (mouse or touch) is over a UI element this frame.
		public static bool PointerOverUI;

		public static EventSystem current
		{
			get
			{
				enabledSystems.RemoveAll(e => e == null);
				return enabledSystems.Count > 0 ? enabledSystems[0] : null;
			}
		}

		public bool IsPointerOverGameObject()
		{
			return PointerOverUI;
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return PointerOverUI;
		}

		void OnEnable()
		{
			enabledSystems.Add(this);
		}

		void OnDisable()
		{
			enabledSystems.Remove(this);
		}
	}
}
