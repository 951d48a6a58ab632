/*
 * Plays the long intro clip for the chosen character. The camera starts at cameraStartTransform
 * and, after blendStartTime seconds, moves back to its scene position at cameraMoveSpeed units per
 * second. SetCharacter must run before Start, since Start reads the stored transform's name to
 * choose the clip.
 */
using UnityEngine;

public class IntroAnimation2 : MonoBehaviour {

	public Transform cameraTransform;


	public Transform cameraStartTransform;

	public float cameraMoveSpeed = 1f;
	public float blendStartTime = 4.5f;

	float startTime;

	public GameObject introTapUI;
	Vector3 cameraBlendPos;
	Transform introScreenTrans;

	// Use this for initialization
	void Start () {
		startTime = Time.time;
		cameraBlendPos = cameraTransform.position;
		cameraTransform.position = cameraStartTransform.position;

		if (introScreenTrans.gameObject.name == "Char M") {
			GetComponent<Animator>().Play("Intro_WorldsLongest_Jack");
		}

		else if (introScreenTrans.gameObject.name == "Char F") {
			GetComponent<Animator>().Play("Intro_WorldsLongest_Jill");
		}

		else {
			GetComponent<Animator>().Play("Intro_WorldsLongest_Cactus");
		}

	}

	public void SetCharacter (Transform characterTrans) {
		introScreenTrans = characterTrans;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time - startTime > blendStartTime) {
			// Once the camera reaches its original position, the tap hint is shown every frame
			// until a tap starts the game and disables this component.
			if (Vector3.Distance(cameraTransform.position, cameraBlendPos) > 0) {
				cameraTransform.position = Vector3.MoveTowards(cameraTransform.position, cameraBlendPos, Time.deltaTime * cameraMoveSpeed);
			}
			else {
				introTapUI.SetActive(true);
				if (Input.GetMouseButtonDown(0)) {
					introTapUI.SetActive(false);
					UIManager.main.StartGame(false);
					Destroy(this.gameObject, .2f);
					this.enabled = false;
				}
			}
		}


	}
}
