/*
 * Runs the goodie-bag screen. Feed starts a burst of feedAmt candy particles that Update emits one
 * per feedFrequency seconds; afterwards the feed button hides, the piñata appears and the back
 * button returns a second later. Opening the piñata draws a random character, records ownership
 * and shows an unlock or duplicate label, and SelectNewChar can then equip it. Hide sets the flag
 * UpdateAlpha uses to fade the canvas, shrink the models and destroy the object. The static main
 * points at the shown instance and is cleared on Hide.
 */
using UnityEngine;
using System.Collections;

class ShakerMaker : MonoBehaviour
{
    public static ShakerMaker main = null;

    /// <summary>
    /// Static, so this price is shared by all instances and read by the again-button checks.
    /// </summary>
    public static int cost = 1000;
    public int feedAmt = 25;
    public float feedFrequency = 0.02f;

    public Animation shakerMakerAnim;
    public ParticleSystem candyPFX;
    public GameObject feedButton;
    public GameObject pinata;
    public GameObject againButton;
    public GameObject shareButton;
    public GameObject backButton;
    public Transform selectedCharNode;
    public Animator slideInAnimator;

    public AdvText unlockText;
    int feedRemaining = 0;


    float lastFeedTime = 0;
    bool hiding = false;
    float hideDelay = 0;

    CanvasGroup canvasGroup;

    /// <summary>
    /// -1 means nothing has been unlocked yet; SelectNewChar ignores taps until then.
    /// </summary>
    int newChar = -1;
    float unlockTime;

    void Start()
    {
        main = this;
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void Feed()
    {
        // Requires a balance of at least cost.
        if (UIManager.Coins >= cost)
        {
            shakerMakerAnim.Play("FeedCandy");

            if (!candyPFX.gameObject.activeSelf)
            {
                candyPFX.gameObject.SetActive(true);
            }

            // Update drains this counter, emitting one particle per step.
            feedRemaining = feedAmt;

            UIManager.main.gameOverStats.goodieBagsOpened++;

            backButton.SetActive(false);
        }
    }

    public void Show()
    {
        main = this;
        hiding = false;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        main = null;
        hiding = true;

        // The fade waits 0.95 s only when QuicktimeEvent.TapAll() returns true; otherwise any
        // earlier delay is kept.
        if (QuicktimeEvent.TapAll())
        {
            hideDelay = 0.95f;
        }
    }

    /// <summary>
    /// A tap on the piñata (its QuicktimeEvent): draws a character and unlocks it.
    /// </summary>
    public void OpenPinata()
    {
        // Random.Range with int arguments excludes the maximum, so i is always a valid PlayerChars
        // index.
        int i = Random.Range(0, UIManager.PlayerChars.Count);
        GameObject o = CharacterSelection.GenerateCharacter(i);
        CharacterSelection.DisablePlayerScripts(o.transform);
        UnlockCharacter(i, o);
    }

    public bool UnlockCharacter(int i, GameObject o)
    {
        unlockTime = Time.time;
        newChar = i;

        // Only the first unlock on this screen shows the share button and hides the again button
        // if coins no longer cover cost.
        if (!shareButton.activeSelf)
        {
			print(UIManager.main.numCoins);
			if (againButton != null && UIManager.main.numCoins < cost) {
				againButton.SetActive(false);
			}
            shareButton.SetActive(true);
        }

        int numCharacterOwned = PlayerPrefs.GetInt("character_" + UIManager.PlayerChars[i].Name, 0);
        if (numCharacterOwned == 0 && !CharacterSelection.CharIsLocked(i))
        {
            PlayerPrefs.SetInt("character_" + UIManager.PlayerChars[i].Name, 1);
            numCharacterOwned++;
        }

        CharacterSelection.UnlockCharacter(i);
        unlockText.gameObject.SetActive(true);

        bool isDuplicate = false;

        // A stored count above 1 after CharacterSelection.UnlockCharacter is reported as a
        // duplicate, and the new-character stat is not incremented.
        if (PlayerPrefs.GetInt("character_" + UIManager.PlayerChars[i].Name, 0) > 1)
        {
            unlockText.ReplaceText(XUtils.Translate("Duplicate character!"));
            isDuplicate = true;
        }
        else
        {
            unlockText.ReplaceText(XUtils.Translate(UIManager.PlayerChars[i].GenderedName));
            UIManager.main.gameOverStats.newCharsUnlocked++;
        }

        unlockText.Bulge(false, 1);
        o.transform.parent = selectedCharNode;
        return isDuplicate;

    }

    public void SelectNewChar()
    {
        // Taps during hiding or within 0.15 s of the unlock are ignored, so a tap landing right
        // after the unlock does not select the character.
        if (hiding || Time.time - unlockTime < 0.15f)
        {
            return;
        }

        if (newChar >= 0)
        {
            PlayerPrefs.SetString("selectedChar", UIManager.PlayerChars[newChar].Name);

            // Selecting a new character resets the hat: Hat is set to -2 and the saved hatID is
            // removed.
            CharacterSelection.Hat = -2;
            PlayerPrefs.DeleteKey("hatID");

            UIManager.SelectChar(newChar);
            Hide();
            UIManager.HideGameOverScreen();
        }
    }

    public void ShareScreenshot()
    {
        StartCoroutine(ScreenshotEncode());
    }

    IEnumerator ScreenshotEncode()
    {
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        yield return 0;

        byte[] bytes = texture.EncodeToPNG();
        Destroy(texture);
        string filename = "screenshot.jpg";

        var path = System.IO.Path.Combine(Application.persistentDataPath, filename);
        System.IO.File.WriteAllBytes(path, bytes);
        ShareWindow.DoShare(path, "png");
    }

    public void OpenNewGoodieBag()
    {
        Hide();
        // Clearing hideDelay after Hide makes the fade start at once.
        hideDelay = 0;
        UIManager.main.ShowGoodieBagScreen();
    }

    void UpdateAlpha()
    {
        if (!hiding)
        {
            // Lerp followed by MoveTowards eases the alpha while guaranteeing at least 1 alpha
            // unit per second, so the fade finishes instead of only approaching its target.
            canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 1, Time.deltaTime * 1);
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 1, Time.deltaTime);
        }
        else
        {

            if (hideDelay > 0)
            {
                hideDelay -= Time.deltaTime;
            }
            else
            {
                if (canvasGroup.alpha > 0)
                {
                    canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 0, Time.deltaTime * 1);
                    canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0, Time.deltaTime);

                    selectedCharNode.localScale = Vector3.Lerp(selectedCharNode.localScale, Vector3.zero, Time.deltaTime * 4);
                    selectedCharNode.localScale = Vector3.MoveTowards(selectedCharNode.localScale, Vector3.zero, Time.deltaTime * 2.5f);

                    if (shakerMakerAnim != null)
                    {
                        shakerMakerAnim.enabled = false;
                        shakerMakerAnim.transform.localScale = Vector3.Lerp(shakerMakerAnim.transform.localScale, Vector3.zero, Time.deltaTime * 5);
                        shakerMakerAnim.transform.localScale = Vector3.MoveTowards(shakerMakerAnim.transform.localScale, Vector3.zero, Time.deltaTime * 150);
                    }

                    // The piñata starts shrinking only once alpha drops below 0.9.
                    if (pinata && canvasGroup.alpha < 0.9f)
                    {
                        pinata.transform.localScale = Vector3.MoveTowards(pinata.transform.localScale, Vector3.zero, Time.deltaTime * 15.5f);
                    }
                    if (canvasGroup.alpha <= 0)
                    {
                        Destroy(gameObject, 0.05f);
                    }
                }
            }
        }
    }

    void OnPinataShown()
    {
        backButton.SetActive(true);
    }

    void Update()
    {
        UpdateAlpha();

        // The again button reappears whenever coins reach cost; UnlockCharacter hides it
        // otherwise.
        if (againButton != null && UIManager.main.numCoins >= cost)
        {
            againButton.SetActive(true);
        }


        // Although this is a loop, lastFeedTime is set to the current time on each pass, so with a
        // positive feedFrequency at most one particle is emitted per frame.
        while (feedRemaining > 0 && Time.time - lastFeedTime > feedFrequency)
        {
            lastFeedTime = Time.time;

            feedRemaining--;
            candyPFX.Emit(1);
            feedButton.transform.GetChild(0).localScale = Vector3.Lerp(feedButton.transform.GetChild(0).localScale, Vector3.zero, Time.deltaTime * 18);

            // The last particle swaps the feed button for the piñata and schedules OnPinataShown
            // after 1 s.
            if (feedRemaining <= 0)
            {
                feedButton.SetActive(false);
                pinata.SetActive(true);

                slideInAnimator.Play("SlideOut");

                Invoke("OnPinataShown", 1.0f);
            }
        }
    }
}
