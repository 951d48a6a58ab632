/*
 * Collects pointer input once per frame into static fields that other code reads, merging mouse
 * and touch state. Two fingers become a pinch that writes a scroll delta, and a single finger is
 * mapped onto the mouse flags. mouseDownLocation tracks a possible click and is reset to zero when
 * the press drags too far or ends. uiInteraction suppresses presses that began over UI until all
 * input is released.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour {
	public static Vector2 mouseScrollDelta;
	public static Vector3 mousePosition;
	public float maxClickDistance = 10;
	
	private static bool uiInteraction;
	private static Vector2 mouseDownLocation;
	private static bool inputLatched = false; // Used to block all input temporarily
	
	public static bool mouseDown;
	public static bool mousePressed;
	public static bool mouseUp;
	
	public static bool interactionEnabled;
		
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Returns true only to the caller that set the latch; later callers get false until
	/// UnLatchInput runs.
	/// </summary>
	public static bool LatchInput() {
		if (!inputLatched) {
			inputLatched = true;
			return true;
		}
		
		return false;
	}
	
	public static void UnLatchInput() {
		inputLatched = false;
	}
	
	/// <summary>
	/// Setting uiInteraction makes Update clear mouseDown and mousePressed until all input is
	/// released.
	/// </summary>
	public static void CancelMousePress() {
		mouseDown = false;
		mouseDownLocation = Vector2.zero;
		interactionEnabled = false;
		uiInteraction = true; // don't take away the interaction -- this just prevents Player touch position
	}
	
	public static void CancelUIInteraction() {
		mouseDownLocation = Input.mousePosition;
		interactionEnabled = true;
		uiInteraction = false;
	}
	
	/// <summary>
	/// True while a press that began off UI has not moved beyond maxClickDistance.
	/// </summary>
	public static bool Clicked {
		get {
			return mouseDownLocation != Vector2.zero;
		}
	}

	private static bool pinchZooming = false;

	// Update is called once per frame
	void Update () {
		mouseScrollDelta = Input.mouseScrollDelta;
		mouseDown = Input.GetMouseButtonDown(0);
		mousePressed = Input.GetMouseButton(0);
		
		mouseUp = Input.GetMouseButtonUp(0);
		
		mousePosition = Input.mousePosition;
		
		if (Input.touches.Length >= 2 && !inputLatched) {
			mouseDown = false;
			mousePressed = false;
			
			if (Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began) {
				pinchZooming = true;
			}
			
			if (pinchZooming) {
				// pinch zooming
				Vector2 prevPosA = Input.touches[0].position - Input.touches[0].deltaPosition;
				Vector2 prevPosB = Input.touches[1].position - Input.touches[1].deltaPosition;
				
				float prevSpread = (prevPosA - prevPosB).magnitude;
				float spread = (Input.touches[0].position - Input.touches[1].position).magnitude;
				
				// A shrinking spread gives a positive mag and a negative scroll; fingers moving
				// from 100 to 120 pixels apart give a mag of -20 and a scroll of +1.
				float mag = prevSpread - spread;
				
				mouseScrollDelta.y = -0.05f * mag;
				
				interactionEnabled = false;
			}
		}
		else {
			pinchZooming = false;
			
			if (Input.touches.Length == 1 && !inputLatched) {
				mouseDown = Input.touches[0].phase == TouchPhase.Began;
				mousePressed = true;
				
				// check to see if touch was over ui (and then don't start a game)
				if (UnityEngine.EventSystems.EventSystem.current && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0) && mouseDown) {
					mouseDown = false;
					mousePressed = false;
				}
				
				mouseUp = Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled;
			}
			
			
			if (mouseDown) {
				if (XUtils.IsUISelected()) {
					uiInteraction = true;
					mouseDown = false;
				}
				else {
					mouseDownLocation = Input.mousePosition;
					interactionEnabled = true;
				}
			}
			
			if (mousePressed) {
				// Dragging more than maxClickDistance pixels from where the press began cancels
				// the click.
				if (Vector3.Distance(mouseDownLocation, Input.mousePosition) > maxClickDistance) {
					mouseDownLocation = Vector2.zero;
					interactionEnabled = false;
				}
			}
			else if (!mouseDown && !mousePressed && !mouseUp) {
				// Reached only when nothing is pressed, released or going down this frame, so all
				// click and UI state resets.
				mouseDownLocation = Vector2.zero;
				
				interactionEnabled = false;
				uiInteraction = false;
			}
			
			if (uiInteraction) {
				mouseDown = false;
				mousePressed = false;
			}
		}
		
		if (pinchZooming) {
			mousePressed = false;
		}
	}
}
