/*
 * Exposes a segment's world-space collider bounds, which the generator uses to place the next
 * segment and set its destruction point.
 */
using UnityEngine;

public class LevelSegment : MonoBehaviour {
	private bool calculatedBounds = false;
	private Bounds _bounds;
	public float destructionX;
	public Bounds bounds {
		get {
			if(!calculatedBounds) {
				RecalculateBounds();
			}
			return _bounds;
		}
	}
	
	void Start () {
		
	}
	
	
	void RecalculateBounds() {
		
		_bounds = GetComponent<Collider>().bounds;
	}
}
