using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// While enabled, shows the tap prompt at its place; the next tap fires onTap, hides the prompt
/// and ends the event (disables it).
/// </summary>
public class QuicktimeEvent : MonoBehaviour
{
	public UnityEvent onTap = new UnityEvent();

	static List<QuicktimeEvent> live = new List<QuicktimeEvent>();

	void OnEnable()
	{
		live.Add(this);
	}

	void OnDisable()
	{
		live.Remove(this);
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Tap();
		}
		else
		{
			UIManager.ShowQuicktimeTapUI(UIManager.WorldToCanvasPos(transform.position));
		}
	}

	void Tap()
	{
		enabled = false;
		UIManager.HideQuicktimeTapUI();
		onTap.Invoke();
	}

	/// <summary>
	/// Taps every live event; true when there was one.
	/// </summary>
	public static bool TapAll()
	{
		QuicktimeEvent[] events = live.ToArray();
		foreach (QuicktimeEvent e in events)
		{
			e.Tap();
		}
		return events.Length > 0;
	}
}
