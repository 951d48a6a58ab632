/*
 * Loads the Main scene additively behind a loading animation. The first Update starts the load
 * with activation held back, and animation events report their progress through AnimationFinished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

	AsyncOperation loadOperation = null;
	public static bool DoneLoading = true;
	Animator animator;
	Camera cam;
	System.DateTime loadStart;

	int animationState = 0;

	// Use this for initialization
	void Start () {
		DoneLoading = false;
		animator = GetComponent<Animator>();
		cam = GetComponentInChildren<Camera>();
	}

	public void AnimationFinished (int state) {
		animationState = state;
	}
	
	// Update is called once per frame
	void Update () {
		if (loadOperation == null) {
			loadStart = System.DateTime.Now;
			loadOperation = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Additive);
			loadOperation.allowSceneActivation = false;
		}
		else {
			// At 0.9 the load is waiting only for activation; once the animation reaches state 1,
			// time is frozen and activation is allowed.
			if (loadOperation.progress >= 0.9f && animationState > 0) {
				animator.speed = 0;
				animator.updateMode = AnimatorUpdateMode.UnscaledTime;
				Time.timeScale = 0;
				loadOperation.allowSceneActivation = true;
			}

			if (loadOperation.isDone) {
				Time.timeScale = 1;
				animator.speed = 1;
				if (animationState > 1) {
					animator.Play("LoadingScreenEnd");
				}
				DoneLoading = true;
			}

			// State 3 removes the loader camera and this object.
			if (animationState > 2) {
				if (cam != null) {
					Destroy(cam.gameObject);
					cam = null;
				}

				Destroy(this.gameObject);
			}
		}
	}
}
