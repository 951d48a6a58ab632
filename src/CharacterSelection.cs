/*
 * Runs a character picker as two horizontal carousels of 3D models, one of characters and one of
 * hats, both driven by a single drag-and-snap scroll value. The selected index, each character's
 * hat choice, the gender and the unlocked character and hat lists are static, so they outlive this
 * screen and are reached through static helpers; Init fills the unlock lists from PlayerPrefs
 * once. Start builds the hat models and then the character models. Each frame, Update turns mouse
 * input into scrollPos, moves whichever carousel is active and derives the selection from
 * scrollPos. Show snapshots the selection, Hide either saves it to PlayerPrefs or restores the
 * snapshot, and locked items are greyed by shader swaps that are undone on unlock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CharacterSelection : MonoBehaviour
{
    public enum Gender {Male, Female};

    /// <summary>
    /// Set in Awake; the static ShowUnlockFX and UnlockCharacter reach the live screen through it,
    /// so ShowUnlockFX needs an instance to have woken first.
    /// </summary>
    static CharacterSelection main;

    public Button doneButton;
    public Toggle maleToggle;
    public Toggle femaleToggle;

    public Transform charListNode;
    public Transform hatListNode;
    public Transform focusedObjectNode;

    public Button hatButton;
    public GameObject shadow;
    public GameObject unlockPFX;

    public Text charNameText;
    public Text levelText;

    public GameObject priceText;

    /// <summary>
    /// Index into UIManager.PlayerChars; while the screen is showing and not hiding,
    /// UpdateCharacterSelection rewrites it from scrollPos.
    /// </summary>
    public static int charID = 0;
    /// <summary>
    /// Shared hat models, indexed like UIManager.Accessories; a slot holds null where the accessory
    /// entry is null, so indices stay aligned.
    /// </summary>
    static List<Transform> hats = new List<Transform>();
    /// <summary>
    /// Character index to hat index: -1 means no hat, and a missing key means the character's
    /// default hat.
    /// </summary>
    static Dictionary<int, int> charHats = new Dictionary<int, int>();

    public static Gender playerGender = Gender.Male;

    /// <summary>
    /// x is the leftmost scroll value, -(count-1)*spacing, set in Start; y stays 0, the position of
    /// item 0.
    /// </summary>
    private Vector2 scrollLimits = new Vector2(0f, 0f);
    /// <summary>
    /// Item i is centred when scrollPos is -i*spacing. targetScrollPos at a positive value (1) is a
    /// sentinel for "no target, follow the drag", since real targets are 0 or below; 5000 starts
    /// the list far off to the side so it slides in.
    /// </summary>
    private float scrollPos = 5000f,
                  lastScrollPos = 5000f,
                  lastHatScrollPos = 5000f,
                  targetScrollPos = 1f,
                  scrollMomentum,
                  mouseDownTime;
    /// <summary>
    /// A zero mouseDownStart means no press is being tracked; Update resets it to zero on every
    /// frame without a press.
    /// </summary>
    private Vector3 mouseDownStart = Vector3.zero,
                    lastMousePos  = Vector3.zero;

    private Transform selectedObject;
    private Transform selectedHat;
    private Transform lastHat;

    public float scrollDampening = 3;
    /// <summary>
    /// Set while the screen closes; it freezes charID and makes UpdateCharacterSelection push
    /// models off screen.
    /// </summary>
    private bool hiding;
    /// <summary>
    /// Snapshot taken in Show, restored by Hide when the back path closes the screen.
    /// </summary>
    private int lastCharID;
    private Gender lastGender;
    
    /// <summary>
    /// While positive, Update skips both input and scroll easing, so the carousel holds still for
    /// this many seconds.
    /// </summary>
    private float timeoutPeriod;

    /// <summary>
    /// Set to 1 by RemoveExistingHat so the hat list's Lerp gets t of at least 1 and jumps straight
    /// into place; Update clears it at the end of every frame.
    /// </summary>
    private float timeSkip;
    
    public Image rareCharBG;

    private List<Transform> characters = new List<Transform>();
    private List<string> hatNames = new List<string>();
    public float spacing = 200;

    private List<GameObject> maleFaces = new List<GameObject>();
    private List<GameObject> femaleFaces = new List<GameObject>();

    /// <summary>
    /// Particle effects spawned by ShowUnlockFX, destroyed by ClearUnlockFX when the screen hides.
    /// </summary>
    private List<GameObject> unlockFX = new List<GameObject>();

    /// <summary>
    /// Clip names picked at random every 2.75 s in Update; the array needs at least one entry.
    /// </summary>
    public string[] featureAnimations;
    private float lastFeatureAnimationTime;

    public List<Button> categoryButtons = new List<Button>();
    /// <summary>
    /// Original highlighted sprites of categoryButtons, in the same order, captured in Awake before
    /// UpdateCategoryTabs overwrites them.
    /// </summary>
    private List<Sprite> categoryButtonImages = new List<Sprite>();

    public List<Text> categoryText;
    /// <summary>
    /// Unlocked character indices; 0 and 1 count as unlocked even when absent, per CharIsLocked.
    /// </summary>
    static List<int> charUnlocks = new List<int>();
    static List<int> hatUnlocks = new List<int>();
    /// <summary>
    /// Makes Init run its body once per process, and only after UIManager.PlayerChars is non-null.
    /// </summary>
    static bool initialized = false;
    /// <summary>
    /// Set by the static UnlockCharacter so the next Update of the screen refreshes the category
    /// counts.
    /// </summary>
    static bool requiresCategoryUpdate = false;

    /// <summary>
    /// Returns the Player component on the selected character's prefab; index 0 and out-of-range
    /// indices give null.
    /// </summary>
    public static Player SelectedCharacter
    {
        get
        {
            if(CharacterSelection.charID > 0 && CharacterSelection.charID < UIManager.PlayerChars.Count)
            {
                return UIManager.PlayerChars[charID].prefab.GetComponent<Player>();
            }
            else
            {
                return null;
            }
        }
    }
    
    /// <summary>
    /// Reads -2 when the current character has no recorded choice; writes always target the current
    /// charID.
    /// </summary>
    public static int Hat
    {
        get
        {
            return charHats.ContainsKey(charID) ? charHats[charID] : -2;
        }
        set
        {
            charHats[charID] = value;
        }
    }

    void Awake()
    {
        main = this;
        CharacterSelection.Init();
        UpdateCategoryText();
        // Must run before UpdateCategoryTabs, which replaces each button's highlighted sprite with
        // its pressed one.
        foreach(Button button in categoryButtons)
        {
            categoryButtonImages.Add(button.spriteState.highlightedSprite);
        }
        UpdateCategoryTabs();
    }

    /// <summary>
    /// Builds charUnlocks and hatUnlocks from PlayerPrefs; CharIsLocked and Start also call it, so
    /// whichever runs first after PlayerChars exists does the work.
    /// </summary>
    public static void Init()
    {
        if(!initialized && UIManager.PlayerChars != null)
        {
            initialized = true;
            List<int> defaultHats = new List<int>();
            for(int i = 0; i < UIManager.PlayerChars.Count; i++)
            {
                // Collects every hat that some character wears by default; those hats stay locked
                // until earned.
                if(!defaultHats.Contains(UIManager.PlayerChars[i].hat))
                {
                    defaultHats.Add(UIManager.PlayerChars[i].hat);
                }
                if(!charUnlocks.Contains(i) && PlayerPrefs.GetInt("character_" + UIManager.PlayerChars[i].Name, 0) > 0)
                {
                    charUnlocks.Add(i);
                }
            }
            
            // Starts at 1 because hat 0 is never locked. A hat unlocks if its "hat"+i pref is set
            // or no character wears it by default; for example, if only character 3 defaults to
            // hat 4, hat 4 stays locked until UnlockCharacter writes "hat4".
            for(int i = 1; i < UIManager.Accessories.Count; i++)
            {
                if(!hatUnlocks.Contains(i))
                {
                    if(PlayerPrefs.GetInt("hat" + i, 0) > 0)
                    {
                        hatUnlocks.Add(i);
                    }
                    else if(!defaultHats.Contains(i))
                    {
                        hatUnlocks.Add(i);
                    }
                }
            }
        }
    }

    void Start()
    {
        CharacterSelection.Init();

        // The visible toggle shows the current gender; SetGender reads which one is visible to
        // decide the flip.
        if(playerGender == Gender.Female)
        {
            maleToggle.gameObject.SetActive(false);
        }
        else
        {
            femaleToggle.gameObject.SetActive(false);
        }

        // Centres the stored selection: for charID 2 and spacing 200 the target is -400.
        targetScrollPos = -CharacterSelection.charID * spacing;
        // InitHats clears and refills the static hat list; GenerateCharacter keeps only head
        // objects that are in that list.
        InitHats();
        InitCharacters();
        scrollLimits.x = -(characters.Count-1) * spacing;
    }

    /// <summary>
    /// Creates each character model on first call. On later calls (from SetGender) it reuses the
    /// existing models, so the gendered mesh, texture, face and hat are rebuilt in place.
    /// </summary>
    void InitCharacters()
    {
        for(int i = 0; i < UIManager.PlayerChars.Count; i++)
        {
            if(characters.Count > i) // character already generated
            {
                // Regenerating reapplies the current gender to the existing model, then the lock
                // greying and layer 5 (Unity's built-in UI layer).
                Transform t = CharacterSelection.GenerateCharacter(i, characters[i]).transform;
                UpdateLockStatus(i, t);
                t.transform.SetLayer (5);

                if(selectedObject == characters[i])
                {
                    // For the centred model, the display name is the prefab name, replaced by the
                    // gendered name when one is set; it is held in this object's name and shown
                    // translated.
                    this.name = t.gameObject.name;
                    if(playerGender == Gender.Female && !string.IsNullOrEmpty(UIManager.PlayerChars[i].femaleName))
                    {
                        this.name = UIManager.PlayerChars[i].femaleName;
                    }
                    else if(playerGender == Gender.Male && !string.IsNullOrEmpty(UIManager.PlayerChars[i].maleName))
                    {
                        this.name = UIManager.PlayerChars[i].maleName;
                    }
                    charNameText.text = this.name.Translate();
                }
            }
            else // character not yet generated
            {
                // A new model gets an optional shadow copy dropped 0.03 below, static physics,
                // lock greying and a slot position of index × spacing under charListNode.
                Transform t = CharacterSelection.GenerateCharacter(i).transform;

                if(shadow)
                {
                    GameObject shadow = Instantiate(this.shadow);
                    shadow.transform.SetParent(t, false);
                    shadow.transform.position -= new Vector3(0, 0.03f, 0);
                }

                DisablePlayerScripts(t);

                // Equals i here, because models are added in index order.
                int charPos = characters.Count;
                UpdateLockStatus(charPos, t);
                t.parent = charListNode;
                t.localPosition = new Vector3(charPos * spacing, 0, 0);
                // The list nodes use a large unit scale, so models are enlarged to match; hats in
                // InitHats use the same 92.
                t.localScale = new Vector3(92, 92, 92);
                characters.Add(t);

                t.transform.SetLayer (5);
            }
        }
    }

    /// <summary>
    /// Turns a character into a display prop: head look is off, every rigidbody (inactive ones
    /// included) is kinematic so physics cannot move it, and the Player component is disabled.
    /// </summary>
    public static void DisablePlayerScripts(Transform t)
    {
        if(t.GetComponentInChildren<SimpleHeadLook>())
        {
            t.GetComponentInChildren<SimpleHeadLook>().enabled = false;
        }
        foreach(Rigidbody r in t.GetComponentsInChildren<Rigidbody>(true))
        {
            r.isKinematic = true;
        }
        t.GetComponent<Player>().enabled = false;
    }

    /// <summary>
    /// Instantiates one model per accessory under hatListNode, facing the camera (180° yaw), at i ×
    /// spacing, with greying applied to locked hats.
    /// </summary>
    void InitHats()
    {
        hats.Clear();

        for(int i = 0; i < UIManager.Accessories.Count; i++)
        {
            if(hats.Count <= i)
            {
                Transform h = null;
                // Null accessory entries still get a null slot below, so hats[i] keeps matching
                // Accessories[i].
                if(UIManager.Accessories[i] != null)
                {
                    h = Instantiate(UIManager.Accessories[i]).transform;
                    h.transform.SetLayer(5);
                    h.parent = hatListNode;
                    h.localRotation = Quaternion.Euler(0, 180, 0);
                    h.localPosition = new Vector3(i * spacing, 0, 0);
                    h.localScale = new Vector3(92, 92, 92);
                    h.gameObject.name = UIManager.Accessories[i].name;
                    UpdateHatLockStatus(i, h);
                    this.hatNames.Add(h.gameObject.name);
                }
                hats.Add(h);
            }
        }
    }
    
    /// <summary>
    /// Builds or refreshes the display model for character i. With no transform it instantiates the
    /// prefab. It destroys every head object not in the shared hats list (old faces, copied hats,
    /// the prefab's own accessories), swaps mesh and texture to the current gender by name match,
    /// attaches a face, then a hat: the user's choice from charHats, else the default. The passed
    /// face or a new face instance is used.
    /// </summary>
    public static GameObject GenerateCharacter(int i, Transform t = null, GameObject face = null)
    {
        UIManager.CharData data = UIManager.PlayerChars[i];
        if(t == null)
        {
            t = Instantiate(data.prefab).transform;
        }
        Player p = t.GetComponent<Player>();
        p.EnableAnimation(true);
        if(p.trail != null)
        {
            p.trail.gameObject.SetActive(false);
        }
        
        // Overwrites the "(Clone)" name Unity gives instances; the locked-price lookup in
        // UpdateCharacterSelection uses this name.
        t.gameObject.name = data.prefab.name;
        
        // remove silly hats
        bool foundTargetHat = false;
        // Iterates over a copy because the loop removes items from headObjects. A shared hat
        // instance that is still attached survives and blocks a second hat from being added.
        foreach(Transform h in p.headObjects.ToArray())
        {
            if(!hats.Contains(h))
            {
                p.headObjects.Remove(h);
                Destroy(h.gameObject);
            }
            else
            {
                foundTargetHat = true;
            }
        }

        // Renderers are matched by the name of the opposite gender's mesh or texture, so both
        // meshes and both textures in data are used as keys.
        if(CharacterSelection.playerGender == Gender.Female)
        {
            // replace with female mesh
            if(data.femaleMesh != null)
            {
                foreach(SkinnedMeshRenderer smr in t.GetComponentsInChildren<SkinnedMeshRenderer>(true))
                {
                    if(smr.sharedMesh != null && smr.sharedMesh.name == data.maleMesh.name)
                    {
                        smr.sharedMesh = data.femaleMesh;
                    }
                }
            }
            
            // replace with female texture
            if(data.femaleTexture != null)
            {
                foreach(SkinnedMeshRenderer smr in t.GetComponentsInChildren<SkinnedMeshRenderer>(true))
                {
                    if(smr.material.mainTexture != null && smr.material.mainTexture.name == data.maleTexture.name)
                    {
                        smr.material.mainTexture = data.femaleTexture;
                    }
                }
            }
            
            // replace with female face
            if(face != null)
            {
                CharacterSelection.AttachHeadObject(p, face);
            }
            else if(data.femaleFace != null && p.headNode != null)
            {
                CharacterSelection.AttachHeadObject(p, Instantiate(data.femaleFace));
            }
        }
        else
        {
            if(data.maleMesh != null)
            {
                foreach(SkinnedMeshRenderer smr in t.GetComponentsInChildren<SkinnedMeshRenderer>(true))
                {
                    if(smr.sharedMesh != null && smr.sharedMesh.name == data.femaleMesh.name)
                    {
                        smr.sharedMesh = data.maleMesh;
                    }
                }
            }
            
            // replace with male texture
            if(data.maleTexture != null)
            {
                foreach(SkinnedMeshRenderer smr in t.GetComponentsInChildren<SkinnedMeshRenderer>(true))
                {
                    if(smr.material.mainTexture != null && smr.material.mainTexture.name == data.femaleTexture.name)
                    {
                        smr.material.mainTexture = data.maleTexture;
                    }
                }
            }

            // replace with male face
            if(face != null)
            {
                CharacterSelection.AttachHeadObject(p, face);
            }
            else if(data.maleFace != null && p.headNode != null)
            {
                CharacterSelection.AttachHeadObject(p, Instantiate(data.maleFace));
            }
        }

        // give hat
        if(!foundTargetHat)
        {
            // The >= -1 test means -1 deliberately gives no hat, any index from 0 up is
            // instantiated, and a missing key or a value below -1 falls through to the default.
            if(charHats.ContainsKey(i) && charHats[i] >= -1) // user selected a different hat, or no hat
            {
                if(charHats[i] >= 0)
                {
                    GameObject attachObject = Instantiate(UIManager.Accessories[charHats[i]]);
                    AttachHeadObject(p, attachObject);
                }
            }
            else if(UIManager.PlayerChars[i].hat > 0)
            {
                // A default hat of 0 or less gives no hat.
                GameObject attachObject = Instantiate(UIManager.Accessories[UIManager.PlayerChars[i].hat]);
                AttachHeadObject(p, attachObject);
            }
        }
        
        return t.gameObject;
    }

    /// <summary>
    /// Only drops the object from the tracking list; it stays parented and in place.
    /// </summary>
    static void RemoveHeadObject(Player p, GameObject obj)
    {
        if(p.headObjects.Contains(obj.transform))
        {
            p.headObjects.Remove (obj.transform);
        }
    }

    /// <summary>
    /// Snaps the object onto headNode with unit local scale and tracks it; an object already
    /// tracked is left alone, which lets Update call this every frame.
    /// </summary>
    static void AttachHeadObject(Player p, GameObject obj)
    {
        if(!p.headObjects.Contains(obj.transform))
        {
            obj.transform.position = p.headNode.position;
            obj.transform.rotation = p.headNode.rotation;
            obj.transform.parent = p.headNode;
            obj.transform.localScale = Vector3.one;
            p.headObjects.Add (obj.transform);
        }
    }
    
    /// <summary>
    /// Indices 0 and 1 are always free; any higher index is locked unless present in charUnlocks.
    /// </summary>
    public static bool CharIsLocked(int charID)
    {
        CharacterSelection.Init();
        return charID > 1 && !charUnlocks.Contains(charID);
    }

    /// <summary>
    /// Hat 0 is never locked. Unlike CharIsLocked this does not call Init, so it relies on Init
    /// having run.
    /// </summary>
    public static bool HatIsLocked(int hatID)
    {
        return hatID > 0 && !hatUnlocks.Contains(hatID);
    }

    /// <summary>
    /// Averages the screen's scale against 800×600: at 800×600 it is 1, at 1600×1200 it is 2, so
    /// drag momentum is halved there.
    /// </summary>
    float AspectModifier()
    {
        return (Screen.width/800f + Screen.height/600f) * 0.5f;
    }
    
    /// <summary>
    /// Despite its name, showingCharList is true when the hat list is showing (the hat button is
    /// hidden). Back while in hat mode only returns to the character list. Saving, or back from the
    /// character list, goes on to close the screen.
    /// </summary>
    public void Hide(bool saveChar = true)
    {
        scrollMomentum = 0;
        timeoutPeriod = 0.5f;
        mouseDownTime = 0;
        ClearUnlockFX();
        
        // Cached before the lines below reactivate the hat button, so the later tests still see
        // the mode the call started in.
        bool showingCharList = !hatButton.gameObject.activeSelf;
        if(showingCharList)
        {
            // return to character menu if we were in hat menu
            // won't effect UI otherwise, try to save hat
            charNameText.gameObject.SetActive(true);
            charListNode.gameObject.SetActive(true);
            hatButton.gameObject.SetActive(true);
            levelText.gameObject.SetActive(true);
            scrollPos = lastScrollPos;
            targetScrollPos = lastScrollPos;
            
            // Swaps the shared carousel hat in headObjects for a fresh copy, so the character
            // keeps its own instance once the hat list is gone.
            if(charHats.ContainsKey(charID) && charHats[charID] >= 0)
            {
                Player p = selectedObject.GetComponent<Player>();
                RemoveHeadObject(p, hats[charHats[charID]].gameObject);
                AttachHeadObject(p, Instantiate(hats[charHats[charID]].gameObject));
            }
        }
        // Entered when saving, or when back is pressed from the character list.
        if(saveChar || !showingCharList)
        {
            // actually save character, sync up character with selection
            if(doneButton.isActiveAndEnabled && doneButton.interactable)
            {
                hiding = true;
                UIManager.HideCharSelect();
            }
            if(!saveChar) // back button, return to last selection
            {
                charID = lastCharID;
                playerGender = lastGender;
                hiding = true;
                UIManager.HideCharSelect();
            }
            
            // Saved only when the screen closed above: Escape with a locked character centred
            // (Done hidden) keeps the screen open and saves nothing.
            if(saveChar && hiding)
            {
                // hatID -1 covers both "no hat" and "default hat", since the default has no
                // charHats entry.
                PlayerPrefs.SetString("selectedChar", UIManager.PlayerChars[charID].Name);
                if(charHats.ContainsKey(charID) && charHats[charID] >= 0)
                {
                    PlayerPrefs.SetInt("hatID", charHats[charID]);
                }
                else
                {
                    PlayerPrefs.SetInt("hatID",  -1);
                }
                if(playerGender == Gender.Male)
                {
                    PlayerPrefs.SetInt("playerGender", 0);
                }
                else
                {
                    PlayerPrefs.SetInt("playerGender", 1);
                }
            }
        }
    }
    
    /// <summary>
    /// Captures the state that the back path in Hide restores.
    /// </summary>
    public void Show()
    {
        hiding = false;
        lastCharID = charID;
        lastGender = playerGender;
        lastFeatureAnimationTime = Time.time;
    }
    
    /// <summary>
    /// The argument is not read. The gender flips according to which toggle is visible, and the
    /// models are rebuilt through InitCharacters after a 0.01 s delay.
    /// </summary>
    public void SetGender(bool isFemale)
    {
        if(femaleToggle.gameObject.activeSelf)
        {
            playerGender = Gender.Male;
            maleToggle.gameObject.SetActive(true);
            femaleToggle.gameObject.SetActive(false);
        }
        else
        {
            playerGender = Gender.Female;
            femaleToggle.gameObject.SetActive(true);
            maleToggle.gameObject.SetActive(false);
        }
        Invoke("InitCharacters", 0.01f);
    }
    
    /// <summary>
    /// Input is reset even when the method returns early. The hat button is non-interactable while
    /// a locked character is centred, so hat mode never opens for one.
    /// </summary>
    public void EnableHatMode()
    {
        scrollMomentum = 0;
        timeoutPeriod = 0.01f;
        mouseDownTime = 0;

        if(!hatButton.interactable)
        {
            return;
        }
        
        hatButton.gameObject.SetActive(false);
        // Overwritten at once by RemoveExistingHat, which centres the character's current hat
        // instead.
        scrollPos = lastHatScrollPos;
        hatListNode.gameObject.SetActive(true);
        charNameText.gameObject.SetActive(false);
        levelText.gameObject.SetActive(false);
        RemoveExistingHat();
    }

    /// <summary>
    /// Centres the hat list on the character's current hat (the charHats entry if present, else the
    /// default) and, unless destroy is false, deletes that hat's copy on the head so Update can
    /// attach the shared model.
    /// </summary>
    void RemoveExistingHat(bool destroy = true)
    {
        int currHat = UIManager.PlayerChars[charID].hat;
        if(charHats.ContainsKey(charID))
        {
            currHat = charHats[charID];
        }
        // No-hat (-1) maps to slot 0, the no-hat position.
        if(currHat < 0)
        {
            currHat = 0;
        }
        targetScrollPos = -currHat * spacing;
        scrollPos = targetScrollPos;
        // Makes the next frame's hat-list Lerp jump straight to the new position rather than
        // slide.
        timeSkip = 1.0f;
        if(currHat > 0)
        {
            Player p = selectedObject.GetComponent<Player>();
            foreach(Transform h in p.headObjects.ToArray())
            {
                // StartsWith matches both the shared instance and Unity's "Name(Clone)" copies.
                if(h.gameObject.name.StartsWith(hats[currHat].gameObject.name))
                {
                    RemoveHeadObject (p, h.gameObject);
                    if(destroy)
                    {
                        Destroy (h.gameObject);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Greys a locked model: faces get a greyscale transparent shader and face texture 2 and stop
    /// updating, particles go greyscale transparent, other transparent renderers are hidden, and
    /// everything else gets opaque greyscale. Renderers named CharShadow are skipped.
    /// </summary>
    void BlackOutObject(Transform t)
    {
        foreach(Renderer r in t.GetComponentsInChildren<Renderer>())
        {
            if(!r.name.StartsWith("CharShadow"))
            {
                // Reading r.material gives this renderer its own material instance, so the shader
                // swap does not spread to other models sharing the asset.
                if(r.GetComponent<Face>())
                {
                    r.material.shader = Shader.Find("Custom/Greyscale Transparent");
                    r.GetComponent<Face>().SetTexture(2);
                    r.GetComponent<Face>().enabled = false;
                }
                else if(r.GetComponent<ParticleSystem>())
                {
                    r.material.shader = Shader.Find("Custom/Greyscale Transparent");
                }
                else if(r.material.shader.name.Contains("Transparent"))
                {
                    r.enabled = false;
                }
                else
                {
                    r.material.shader = Shader.Find("Custom/Greyscale");
                }
            }
        }
    }
    
    void UpdateHatLockStatus(int id, Transform t)
    {
        if(CharacterSelection.HatIsLocked(id))
        {
            BlackOutObject(t);
        }
    }

    void UpdateLockStatus(int id, Transform t)
    {
        if(CharacterSelection.CharIsLocked(id))
        {
            BlackOutObject(t);
        }
    }
    
    /// <summary>
    /// Reverses BlackOutObject, including inactive renderers. The Face and ParticleSystem checks
    /// must come before the "Transparent" name test, because blacked-out faces and particles carry
    /// "Custom/Greyscale Transparent" and would otherwise only be re-enabled.
    /// </summary>
    static void ResetShader(Transform t)
    {
        foreach(Renderer r in t.GetComponentsInChildren<Renderer>(true))
        {
            if(!r.name.StartsWith("CharShadow"))
            {
                if(r.GetComponent<Face>())
                {
                    r.material.shader = Shader.Find("Unlit/Transparent");
                    r.GetComponent<Face>().enabled = true;
                }
                else if(r.GetComponent<ParticleSystem>())
                {
                    r.material.shader = Shader.Find("Particles/Additive");
                }
                else if(r.material.shader.name.Contains("Transparent"))
                {
                    r.enabled = true;
                }
                else
                {
                    r.material.shader = Shader.Find("Custom/WrapLambert");
                }
            }
        }
    }
    
    /// <summary>
    /// Also restores the prefab name, which the price lookup and display rely on.
    /// </summary>
    static void UnlockCharEffects(int id, Transform t)
    {
        ResetShader(t);
        t.gameObject.name = UIManager.PlayerChars[id].prefab.name;
    }

    /// <summary>
    /// Counts every call in the "character_"+Name pref. Only the first unlock bumps
    /// "unlockedChars", advances the achievement and, when the screen is not active, shows the
    /// new-character badge. The character's default hat is unlocked and saved as well.
    /// </summary>
    public static void UnlockCharacter(int i)
    {
        int unlockCount = PlayerPrefs.GetInt("character_" + UIManager.PlayerChars[i].Name, 0);
        unlockCount++;
        PlayerPrefs.SetInt("character_" + UIManager.PlayerChars[i].Name, unlockCount);
        
        // track how many characters are unlocked
        if(!charUnlocks.Contains(i))
        {
            // A stored count above 1 means the unlock was already counted earlier, so the tallies
            // are not bumped again.
            if(unlockCount <= 1) 
            {
                int unlockedCharCount = PlayerPrefs.GetInt("unlockedChars", 0);
                PlayerPrefs.SetInt("unlockedChars", unlockedCharCount + 1);
                SocialManager.IncrementAchievement(SocialManager.achievement_unlock_2_characters, 1);

                // if character select isn't active, notify the player they've unlocked a new character
                if(main == null || !main.gameObject.activeSelf)
                {
                    // display the "new" circle notification
                    if(UIManager.main && UIManager.main.newCharNotificationCircle)
                    {
                        UIManager.main.newCharNotificationCircle.SetActive(true);
                    }
                }
            }
            charUnlocks.Add(i);
        }
        // track hats
        int hat = UIManager.PlayerChars[i].hat;
        if(hat > 0)
        {
            PlayerPrefs.SetInt("hat" + hat, 1);
            if(!hatUnlocks.Contains(hat))
            {
                hatUnlocks.Add(hat);
            }
        }
        // The counts are refreshed on the screen's next Update rather than here, since this is
        // static and may run while the screen is inactive.
        requiresCategoryUpdate = true;
    }
    
    void ClearUnlockFX()
    {
        foreach(GameObject g in unlockFX)
        {
            Destroy(g);
        }
        unlockFX.Clear();
    }
    
    /// <summary>
    /// Plays the unlock on the live screen: it restores the character's and its default hat's
    /// shaders, makes the model selectable and spawns the unlock particles as its child.
    /// </summary>
    public static void ShowUnlockFX(int id)
    {
        UnlockCharEffects(id, main.characters[id]);
        main.TriggerActiveCharEffects(main.characters[id]);
        main.unlockFX.Add(Instantiate(main.unlockPFX, main.characters[id]));
        int hat = UIManager.PlayerChars[id].hat;
        if(hat > 0)
        {
            ResetShader(CharacterSelection.hats[hat]);
        }
    }
    
    /// <summary>
    /// Starts a purchase and pauses input for 0.5 s. In the character list it buys the centred
    /// character by its Name; in hat mode it buys the hat recorded for the character, and ids of 0
    /// or below buy nothing.
    /// </summary>
    public void UnlockSelectedCharacter()
    {
        scrollMomentum = 0;
        timeoutPeriod = 0.5f;
        mouseDownTime = 0;
        
        if(hatButton.gameObject.activeSelf)
        {
            IAP.Purchaser.BuyProductID(UIManager.PlayerChars[charID].Name);
            UIManager.SendPurchaseStats(UIManager.PlayerChars[charID].Name);
        }
        else
        {
            // Uses the indexer directly, so this path needs an entry in charHats for the
            // character.
            int hatID = charHats[charID];
            if(hatID > 0)
            {
                IAP.Purchaser.BuyProductID("hat" + hatID);
            }
        }
    }

    /// <summary>
    /// Puts the UI into the unlocked state and plays the selection animation, followed by the
    /// queued idle; Animation components without that clip are simply enabled.
    /// </summary>
    void TriggerActiveCharEffects(Transform c)
    {
        doneButton.gameObject.SetActive(true);
        hatButton.interactable = true;
        priceText.SetActive(false);
        
        foreach(Animation anim in c.GetComponentsInChildren<Animation>())
        {
            if(anim["BaseCharSelect"] != null)
            {
                c.GetComponentInChildren<Animation>().CrossFade("BaseCharSelect", 0.15f);
                c.GetComponentInChildren<Animation>().CrossFadeQueued("BaseIdleAnimation", 0.15f);
            }
            else
            {
                anim.enabled = true;
            }
        }
    }

    /// <summary>
    /// Writes "unlocked/total" per category into categoryText at the category's index, e.g. 3 of 5
    /// unlocked in category 2 gives "3/5". Categories without a matching text entry are skipped.
    /// </summary>
    void UpdateCategoryText()
    {
        Dictionary<int, int> categoryTotal = new Dictionary<int, int>();
        Dictionary<int, int> categoryUnlocked = new Dictionary<int, int>();
        for(int i = 0; i < UIManager.PlayerChars.Count; i++)
        {
            UIManager.CharData c = UIManager.PlayerChars[i];
            if(!categoryTotal.ContainsKey(c.category))
            {
                categoryTotal[c.category] = 1;
            }
            else
            {
                ++categoryTotal[c.category];
            }
            if(!CharacterSelection.CharIsLocked(i))
            {
                if(!categoryUnlocked.ContainsKey(c.category))
                {
                    categoryUnlocked[c.category] = 1;
                }
                else
                {
                    ++categoryUnlocked[c.category];
                }
            }
        }
        foreach(int i in categoryTotal.Keys)
        {
            // A category with nothing unlocked has no key in categoryUnlocked, so it shows 0.
            if(categoryText.Count > i)
            {
                int unlockedCount = 0;
                if(categoryUnlocked.ContainsKey(i))
                {
                    unlockedCount += categoryUnlocked[i];
                }
                categoryText[i].text = unlockedCount + "/" + categoryTotal[i];
            }
        }
    }
    
    /// <summary>
    /// Sets charID to the last character whose Name matches; no match leaves charID unchanged.
    /// </summary>
    public static void Select(string charName)
    {
        for(int i = 0; i < UIManager.PlayerChars.Count; i++)
        {
            UIManager.CharData c = UIManager.PlayerChars[i];
            if(c.Name == charName)
            {
                CharacterSelection.charID = i;
            }
        }
    }

    /// <summary>
    /// Aims the scroll at the first character in the category. The charID set here is immediately
    /// recomputed from scrollPos by UpdateCharacterSelection unless hiding, so the move is carried
    /// out by targetScrollPos easing in Update.
    /// </summary>
    public void SelectCategory(int category)
    {
        // only need to update if it's actually different
        if(UIManager.PlayerChars[CharacterSelection.charID].category != category)
        {
            for(int i = 0; i < UIManager.PlayerChars.Count; i++)
            {
                UIManager.CharData c = UIManager.PlayerChars[i];
                if(c.category == category)
                {
                    CharacterSelection.charID = i;
                    targetScrollPos = -CharacterSelection.charID * spacing;

                    UpdateCharacterSelection();
                    break;
                }
            }
        }
    }

    public void UpdateCategoryTabs()
    {
        if(CharacterSelection.charID >= 0 && CharacterSelection.charID < UIManager.PlayerChars.Count)
        {
            UIManager.CharData c = UIManager.PlayerChars[CharacterSelection.charID];
            for(int i = 0; i < categoryButtons.Count; i++)
            {
                // spriteState is a struct, so it is copied, edited and assigned back. The active
                // tab shows its pressed sprite as both image and highlight.
                SpriteState state = categoryButtons[i].spriteState;
                if(c.category == i)
                {
                    state.highlightedSprite = categoryButtons[i].spriteState.pressedSprite;
                    categoryButtons[i].GetComponent<Image>().sprite = categoryButtons[i].spriteState.pressedSprite;
                }
                else
                {
                    state.highlightedSprite = categoryButtonImages[i];
                    categoryButtons[i].GetComponent<Image>().sprite = categoryButtonImages[i];
                }
                categoryButtons[i].spriteState = state;
            }
        }
    }
    
    /// <summary>
    /// Runs each frame while the carousel is near rest or being dragged. It derives charID from
    /// scrollPos, refreshes the UI once when the centred model changes, moves that model to
    /// focusedObjectNode and eases every other model back to its slot. While hiding, models are
    /// pushed down or outward.
    /// </summary>
    void UpdateCharacterSelection()
    {
        if(!hiding)
        {
            // Rounds to the nearest slot: with spacing 200 and scrollPos -450, (450+100)/200 =
            // 2.75 truncates to 2, then the value is clamped to a valid index.
            CharacterSelection.charID = (int)Mathf.Clamp((-scrollPos + spacing*0.5f)/spacing, 0, characters.Count-1);
        }
        
        for(int i = 0; i < characters.Count; i++)
        {
            Transform c = characters[i];
            if(i == CharacterSelection.charID)
            {
                // Comparing with the previous frame's selectedObject makes this block run only on
                // the frame the selection changes.
                if(selectedObject != c)
                {
                    UpdateCategoryTabs();
                    lastFeatureAnimationTime = Time.time;
                    if(UIManager.PlayerChars[i].rarity > 1)
                    {
                        rareCharBG.gameObject.SetActive(true);
                    }
                    else
                    {
                        rareCharBG.gameObject.SetActive(false);
                    }
                    
                    string charName = UIManager.PlayerChars[i].prefab.name;
                    if(playerGender == Gender.Female && !string.IsNullOrEmpty(UIManager.PlayerChars[i].femaleName))
                    {
                        charName = UIManager.PlayerChars[i].femaleName;
                    }
                    else if(playerGender == Gender.Male && !string.IsNullOrEmpty(UIManager.PlayerChars[i].maleName))
                    {
                        charName = UIManager.PlayerChars[i].maleName;
                    }
                    charNameText.text = charName.Translate();
                    levelText.text = string.Empty;

                    if(!CharIsLocked(i))
                    {
                        TriggerActiveCharEffects(c);
                    }
                    else
                    {
                        doneButton.gameObject.SetActive(false);
                        hatButton.interactable = false;
                        priceText.SetActive(true);
                        Text buyText = priceText.GetComponentInChildren<Text>();
                        // The price is looked up by the model's object name, which
                        // GenerateCharacter sets to the prefab name.
                        buyText.text = IAP.Purchaser.GetProductPrice(c.gameObject.name);
                    }
                }
                
                // Assigning parent keeps the world position, so the ease below starts from where
                // the model already is.
                c.transform.parent = focusedObjectNode;
                Vector3 targetPos = focusedObjectNode.position;
                if(hiding)
                {
                    targetPos.y -= 10;
                }
                // Each ease pairs Lerp (fast when far) with MoveTowards (a minimum speed), so it
                // lands exactly on the target rather than creeping toward it.
                c.position = Vector3.Lerp(c.position, targetPos, Time.deltaTime * 6);
                c.position = Vector3.MoveTowards(c.position, targetPos, Time.deltaTime * 2.5f);
            }
            else
            {
                foreach(Animation anim in c.GetComponentsInChildren<Animation>())
                {
                    if(anim["BaseIdlePose"] != null)
                    {
                        anim.CrossFade("BaseIdlePose", 0.1f);
                    }
                    else if(!CharIsLocked(i))
                    {
                        anim.enabled = true;
                    }
                    else
                    {
                        anim.enabled = false;
                    }
                }
                
                c.transform.parent = charListNode;
                Vector3 targetPos = new Vector3(i * spacing, 0, 0);
                if(hiding)
                {
                    // While hiding, models left of the origin go 1000 further left and the rest go
                    // 1000 right, clearing them off to the nearer side.
                    if(c.position.x < 0)
                    {
                        targetPos.x -= 1000;
                    }
                    else
                    {
                        targetPos.x += 1000;
                    }
                }
                c.localPosition = Vector3.Lerp(c.localPosition, targetPos, Time.deltaTime * 6);
                c.localPosition = Vector3.MoveTowards(c.localPosition, targetPos, Time.deltaTime * 2.5f);
                
            }
        }
        // Must follow the loop, since the change test above compares against the previous
        // selection.
        selectedObject = characters[CharacterSelection.charID];
    }
    
    /// <summary>
    /// Applies the input and scroll physics, plays a random feature animation every 2.75 s, then
    /// drives either the character list or the hat list depending on whether the hat button is
    /// visible.
    /// </summary>
    void Update()
    {
        if(requiresCategoryUpdate)
        {
            requiresCategoryUpdate = false;
            UpdateCategoryText();
        }

        // During the timeout, neither input nor the easing and snapping in the final branch runs.
        if(timeoutPeriod > 0)
        {
            timeoutPeriod -= Time.deltaTime;
        }
        else if (Input.GetMouseButton (0))
        {
            // A press that began during the timeout has no GetMouseButtonDown frame here, so its
            // start is not recorded.
            if(mouseDownStart.magnitude == 0 && Input.GetMouseButtonDown(0))
            {
                mouseDownStart = Input.mousePosition;
                lastMousePos = Input.mousePosition;
                mouseDownTime = Time.time;
            }
            float diff = Input.mousePosition.x - lastMousePos.x;
            // Momentum is the raw per-frame x movement, added to scrollPos further down; the
            // positive target sentinel turns off target easing while dragging.
            scrollMomentum = diff;
            lastMousePos = Input.mousePosition;

            targetScrollPos = 1.0f;
        }
        else
        {
            // A tap is a release in the middle band of the screen (21.5% to 78.5% of its height),
            // less than 5% of the width from the press point and under 1 s long. Because
            // mouseDownStart is zeroed afterward, a passing tap needs the screen to be over 4.3
            // times wider than tall, since the distance from zero is then at least 0.215 × height.
            if(Input.mousePosition.y > Screen.height*0.215f && Input.mousePosition.y < Screen.height * 0.785f && Vector3.Distance(mouseDownStart, Input.mousePosition) < Screen.width * 0.05f && Time.time - mouseDownTime < 1)
            {
                // Maps the tap's offset from the centre to a step: with spacing 200, a tap at 90%
                // of the width gives 5 × 0.4 = 2, moving two items right. A tap within about 20%
                // of the centre gives 0 and closes the screen when Done is available.
                int charDelta = (int)(1000f / spacing * (Input.mousePosition.x/Screen.width - 0.5f));
                if(charDelta == 0) // exit
                {
                    if(doneButton.isActiveAndEnabled)
                    {
                        Hide();
                    }
                }
                else
                {
                    targetScrollPos = scrollPos - charDelta * spacing;
                    if(targetScrollPos < scrollLimits.x)
                    {
                        targetScrollPos = scrollLimits.x;
                    }
                    else if(targetScrollPos > scrollLimits.y)
                    {
                        targetScrollPos = scrollLimits.y;
                    }
                }
            }
            mouseDownStart = Vector3.zero;
            // Decay reaches exactly 0, which the snap step below waits for.
            scrollMomentum = Mathf.Lerp(scrollMomentum, 0, Time.deltaTime * scrollDampening);
            scrollMomentum = Mathf.MoveTowards(scrollMomentum, 0, Time.deltaTime * scrollDampening);


            // Only real targets (0 or below) are followed; the drag sentinel of 1 skips this.
            if(targetScrollPos <= 0)
            {
                scrollPos = Mathf.Lerp(scrollPos, targetScrollPos, Time.deltaTime * 10);
                scrollPos = Mathf.MoveTowards(scrollPos, targetScrollPos, Time.deltaTime * 2);
            }

            // Overscroll past either end is pulled back, more gently than the target ease.
            if(scrollPos < scrollLimits.x)
            {
                scrollPos = Mathf.Lerp(scrollPos, scrollLimits.x, Time.deltaTime * 5);
                scrollPos = Mathf.MoveTowards(scrollPos, scrollLimits.x, Time.deltaTime);
            }
            else if(scrollPos > scrollLimits.y)
            {
                scrollPos = Mathf.Lerp(scrollPos, scrollLimits.y, Time.deltaTime * 5);
                scrollPos = Mathf.MoveTowards(scrollPos, scrollLimits.y, Time.deltaTime);
            }
            // Once momentum is gone, the scroll settles on the nearest slot, using the same
            // rounding as UpdateCharacterSelection.
            if(scrollMomentum == 0)
            {
                int nearestChar = (int)Mathf.Clamp((-scrollPos + spacing*0.5f)/spacing, 0, characters.Count - 1);
                float target = -nearestChar * spacing;
                scrollPos = Mathf.Lerp(scrollPos, target, Time.deltaTime * 3);
                scrollPos = Mathf.MoveTowards(scrollPos, target, Time.deltaTime);
            }
        }

        if(Time.time - lastFeatureAnimationTime > 2.75f)
        {
            lastFeatureAnimationTime = Time.time;
            if (selectedObject != null) 
            {
                // Playing on layer 1 overlays the feature clip on the base animations.
                string trigger = featureAnimations[Random.Range(0, featureAnimations.Length)];
                foreach(Animation anim in selectedObject.GetComponentsInChildren<Animation>())
                {
                    if(anim[trigger] != null)
                    {
                        anim[trigger].layer = 1;
                        anim.CrossFade(trigger, 0.1f);
                    }
                }
            }
        }
    
        // Applied on every frame, even during the timeout; the callers that set a timeout also
        // zero the momentum.
        scrollPos += scrollMomentum * 0.6f / AspectModifier();
        if(hatButton.gameObject.activeSelf) // hat select mode disabled, return to char selection
        {
            if(hatListNode.gameObject.activeSelf)
            {
                // reset hat to default position
                hatListNode.localPosition = Vector3.MoveTowards(hatListNode.localPosition, new Vector3(lastHatScrollPos, 1000, -40), Time.deltaTime * 1900);
                if(hatListNode.localPosition.y > 800)
                {
                    hatListNode.gameObject.SetActive(false);
                }
            }
            // Eases the list back to y -40 after a return from hat mode.
            float yPos = Mathf.Lerp(charListNode.localPosition.y, -40, Time.deltaTime * 8);
            yPos = Mathf.MoveTowards(yPos, -40, Time.deltaTime * 8);
            charListNode.localPosition = new Vector3(scrollPos, yPos, -40);
            // Selection runs only while dragging or within half a slot of the target, so items
            // passed during a fast glide to a target are not selected.
            if(targetScrollPos > 0 || Mathf.Abs(scrollPos - targetScrollPos) < spacing * 0.5f)
            {
                UpdateCharacterSelection();
            }
            lastScrollPos = scrollPos;
        }
        else
        {
            // Hat mode: the character list drops at 1900 units/s and is disabled below -1100,
            // mirroring the hat list's exit above.
            if(charListNode.gameObject.activeSelf)
            {
                charListNode.localPosition = Vector3.MoveTowards(charListNode.localPosition, new Vector3(lastScrollPos, -1200, -40), Time.deltaTime * 1900);
                if(charListNode.localPosition.y < -1100)
                {
                    charListNode.gameObject.SetActive(false);
                }
            }
            hatListNode.localPosition = Vector3.Lerp(hatListNode.localPosition, new Vector3(scrollPos, -50, -40), timeSkip + Time.deltaTime);
            hatListNode.localPosition = Vector3.MoveTowards(hatListNode.localPosition, new Vector3(scrollPos, -50, -40), Time.deltaTime * 1900);
            lastHatScrollPos = scrollPos;
            if(selectedObject != null)
            {
                if(targetScrollPos > 0 || Mathf.Abs(scrollPos - targetScrollPos) < spacing * 0.5f)
                {
                    // Same rounding as for characters, clamped to the accessory count.
                    int id = (int)Mathf.Clamp((-scrollPos + spacing*0.5f)/spacing, 0, UIManager.Accessories.Count-1);
                    if(id > 0)
                    {
                        // A locked hat hides Done and leaves the recorded choice unchanged; slot 0
                        // records "no hat" (-1).
                        if(!HatIsLocked(id))
                        {
                            charHats[charID] = id;
                            doneButton.gameObject.SetActive(true);
                        }
                        else
                        {
                            doneButton.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        charHats[charID] = -1;
                        doneButton.gameObject.SetActive(true);
                    }
                    Player p = selectedObject.GetComponent<Player>();
                    for(int i = 0; i < hats.Count; i++)
                    {
                        Transform h = hats[i];
                        if(h != null)
                        {
                            if(i == id && !HatIsLocked(i))
                            {
                                // The shared hat model itself is moved onto the character's head
                                // and eased to the head origin; while hiding, the focus node sinks
                                // so the dressed character moves down.
                                AttachHeadObject(p, h.gameObject);
                                Vector3 targetPos = new Vector3(0, 0, 0);
                                h.localPosition = Vector3.Lerp(h.localPosition, targetPos, Time.deltaTime * 6);
                                h.localPosition = Vector3.MoveTowards(h.localPosition, targetPos, Time.deltaTime * 2.5f);
                                if(hiding)
                                {
                                    targetPos = focusedObjectNode.position;
                                    targetPos.y -= 10;
                                    focusedObjectNode.position = Vector3.Lerp(focusedObjectNode.position, targetPos, Time.deltaTime * 6);
                                }
                            }
                            else
                            {
                                // Every other hat, including a locked one under the cursor, is
                                // taken off the head and eased back to its slot in the list.
                                RemoveHeadObject(p, h.gameObject);

                                h.parent = hatListNode;
                                Vector3 targetPos = new Vector3(i * spacing, 0, 0);
                                if(hiding)
                                {
                                    if(h.position.x < 0)
                                    {
                                        targetPos.x -= 1000;
                                    }
                                    else
                                    {
                                        targetPos.x += 1000;
                                    }
                                }
                                h.localPosition = Vector3.Lerp(h.localPosition, targetPos, Time.deltaTime * 6);
                                h.localPosition = Vector3.MoveTowards(h.localPosition, targetPos, Time.deltaTime * 2.5f);
                            }
                            
                        }
                    }
                }
            }
        }
        
        // Limits the instant jump from RemoveExistingHat to a single frame.
        timeSkip = 0;
    }
}
