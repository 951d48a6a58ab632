/*
 * Plays a character-specific intro and waits for a tap to start the game. SetCharacter must be
 * called before the first LateUpdate, because LateUpdate dereferences the stored character.
 * LateUpdate reparents the character under characterNode, picks the intro clip once, and after
 * 14.4 s lets a tap restore the UI camera, start the game and destroy this object.
 */
using UnityEngine;

public class IntroAnimation : MonoBehaviour {
	public Transform characterNode;
	public Transform introCameraTransform;
	public Animator introAnimator;
	float startTime;

	Transform characterTransform;


	public GameObject introTapUI;

	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}

	public void SetCharacter (Transform characterTrans) {
		UIManager.main.GetComponent<Canvas>().worldCamera = introCameraTransform.GetComponent<Camera>();
		characterTransform = characterTrans;
	}

	bool initGenderAnim;
	void LateUpdate () {
		if (characterTransform.parent == null) {
			characterTransform.parent = characterNode.transform;
		}
		else if (characterTransform.parent == characterNode.transform) {
		}

		if (!initGenderAnim && introAnimator.gameObject.activeInHierarchy)  {
			initGenderAnim = true;
			if (characterTransform.name == "Char F") {
				introAnimator.Play("IntroJill");
			}

			else if (characterTransform.name == "Char M") {
				introAnimator.Play("IntroJack");
			}

			else {
				introAnimator.Play("IntroCactus");
			}
		
		}
		// Taps count only after 14.4 s; if no tap has come by 15.6 s, the tap hint is shown.
		if (Time.time - startTime > 14.4f) {
			if (Input.GetMouseButtonDown(0)) {
				UIManager.main.GetComponent<Canvas>().worldCamera = UIManager.main.UICamera;
				introTapUI.SetActive(false);
				UIManager.main.StartGame(false);
				introAnimator.Play("IntroEnd");
				Destroy(this.gameObject, .2f);
				this.enabled = false;
			}
			else if (Time.time - startTime > 15.6f) {
				if (!introTapUI.activeSelf) {
					UIManager.main.GetComponent<Canvas>().worldCamera = UIManager.main.UICamera;
					introTapUI.SetActive(true);
				}
			}
		}
	}
}
