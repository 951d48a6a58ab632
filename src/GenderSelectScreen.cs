/*
 * Handles the gender pick on the intro screen. SelectGender starts the intro with the chosen
 * character, saves the choice and plays the matching exit animation, and EndAnimation detaches
 * that character before destroying this screen.
 */
using UnityEngine;

public class GenderSelectScreen : MonoBehaviour
{
	public UnityEngine.Transform[] characters;
	public UnityEngine.Animation[] characterAnim;
	public Animator ribbonAnimator;

	public float characterTransitionDuration = 0.5f;

	public Transform selectedCharacterNode;

	private int selectedChar = -1;


	#region Private Variables
	private float characterTransitionT;

	private CanvasGroup canvasGrp;

	private Vector3 lastCharacterPositon;
	private Vector3 lastCharacterScale;

	private Vector3 targetScale;

	private float delay = 0.01f;
	#endregion


	// Use this for initialization
	private void Start()
	{
		canvasGrp = GetComponent<CanvasGroup> ();
	}


	#region UI Callbacks
	/// <summary>
	/// gender indexes characters; 1 saves the female gender, 2 selects the Cactus character, and
	/// any other value plays the male exit without saving extra preferences.
	/// </summary>
	public void SelectGender(int gender)
	{
		ribbonAnimator.Play ("RibbonEnd");
		UIManager.main.StartIntro (characters [gender]);

		selectedChar = gender;

		PlayerPrefs.SetInt ("shownIntro", 1);
		
		// unlock corresponding character
		if (gender == 1) {
			CharacterSelection.playerGender = CharacterSelection.Gender.Female;

			PlayerPrefs.SetInt("playerGender", 1);
			
			GetComponent<Animation>().Play ("ExitGenderSelectF");
		}
		else if (gender == 2) {
			PlayerPrefs.SetString ("selectedChar", "Cactus");
			CharacterSelection.Select("Cactus");
			
			GetComponent<Animation>().Play ("ExitGenderSelectC");
		}
		else {
			GetComponent<Animation>().Play ("ExitGenderSelectM");
		}
	}
	
	public void UnlinkCharacter() {
		if (selectedChar >= 0) {
			// Unparenting while keeping the world position leaves the character in place, so it
			// survives when EndAnimation destroys this object.
			characters [selectedChar].SetParent (null, true);
			selectedChar = -1;
		}
	}
	
	public void EndAnimation() {
		UnlinkCharacter();

		Destroy(gameObject);
	}
	#endregion
}
