using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Title menu with a press-any prompt, a main menu (new, continue, exit) and an options menu (norm,
/// lives), plus overwrite and quit dialogs. inPressAny and inOptions track which one is current.
/// </summary>
public class TitleScreen : MonoBehaviour {
    //the three buttons in the start menu
    public GameObject pressAny;
    public GameObject newGame;
    public GameObject contGame;
    public GameObject exit;
    public GameObject norm;
    public GameObject lives;
    //two buttons to check if player wants to overwrite file
    public GameObject yes;
    public GameObject no;
    //two buttons for the quit menu
    public GameObject yesQuit;
    public GameObject noQuit;
    //gameobject of the sure menu
    public GameObject areYouSure;
    //gameobject of the sure quit menu
    public GameObject saveQuit;

    //the button components of the above gameobjects
    Button pressAnyBut;
    Button newGameBut;
    Button contGameBut;
    Button exitBut;
    Button normBut;
    Button livesBut;
    //the rendered components of the above buttons
    Image pressAnyRen;
    Image newGameRen;
    Image contGameRen;
    Image exitRen;
    Image normRen;
    Image livesRen;
    public Sprite livesPic;
    public Text stillGamesRen;
    //animators of all above buttons
    public Animator newGameAnim;
    public Animator contGameAnim;
    public Animator exitAnim;
    public Animator normAnim;
    public Animator livesAnim;
    public Animator yesAnim;
    public Animator noAnim;
    public Animator yesQuitAnim;
    public Animator noQuitAnim;

    public Animator greenScreen;

    public AudioSource birdAudio;
    public AudioFadeOut birds;

    public AudioSource songAudio;
    public AudioFadeOut song;

    CanvasGroup canvasGroup;

    public Animator topAnims;

    public GameObject bug;

    public GameObject blackFade;

    //bool to check if the player has saved data in the resources folder
    bool savedData;

    //check if the level has pushed forward, used so the 'press any button' is accessible
    bool inPressAny;
    //check if the menu is in the main menu or the options menu
    bool inOptions;

    //check menues with mouse clicks instead of selecting button
    public bool mouse;

    //only first view will have its buttons hidden (since all buttons must be visible to animate)
    //make it so the player doesn't seek to the starting menu when recompiled while playing
    public static bool firstView = true;

    static Dictionary<string, int> dt;

    static Dictionary<string, int> du;

    static Dictionary<string, int> dv;

    static Dictionary<string, int> dw;

    static Dictionary<string, int> dx;

    static Dictionary<string, int> dy;

    static Dictionary<string, int> dz;

    void Awake()
    {
    }


    /// <summary>
    /// Navigation stays off until the prompt is ready, so keys can't move the selection early.
    /// Every image starts at alpha 0 so Fade can raise it from transparent.
    /// </summary>
    void Start () {
        //make sure the press any button is the current selected
        EventSystem.current.sendNavigationEvents = false;
        canvasGroup = GetComponent<CanvasGroup>();
        EventSystem.current.SetSelectedGameObject(pressAny, null);
        //get the two components of the buttons
        pressAnyBut = pressAny.GetComponent<Button>();
        newGameBut = newGame.GetComponent<Button>();
        contGameBut = contGame.GetComponent<Button>();
        exitBut = exit.GetComponent<Button>();
        normBut = norm.GetComponent<Button>();
        livesBut = lives.GetComponent<Button>();
        pressAnyRen = pressAny.GetComponent<Image>();
        newGameRen = newGame.GetComponent<Image>();
        contGameRen = contGame.GetComponent<Image>();
        exitRen = exit.GetComponent<Image>();
        normRen = norm.GetComponent<Image>();
        livesRen = lives.GetComponent<Image>();
        //make sure the first three images are transparent to start the fade correctly
        pressAnyRen.color = new Color32(0, 0, 0, 0);
        newGameRen.color = new Color(1, 1, 1, 0);
        contGameRen.color = new Color(1, 1, 1, 0);
        exitRen.color = new Color(1, 1, 1, 0);
        normRen.color = new Color(1, 1, 1, 0);
        livesRen.color = new Color(1, 1, 1, 0);

        // Alpha 0 here. It is later shown at 158 of 255, about 62% opacity.
        stillGamesRen.color = new Color32(50, 50, 50, 0);
        //find out if the save manager exists and, if so, enable the save manager and change the scene number
        //that the continue game button goes to
        GameManager.manager.Load();
        // With a save whose chiBoss is false, continue and new game trade places, and the same
        // condition makes continue the first selection in GameOrExit.
        if(GameManager.manager.fileExists == true)
        {
            savedData = true;//enable the continue button
            //if Chi has been killed, move the new game button up where
            //the continue game button is
            if (GameManager.manager.chiBoss == false)
            {
                Vector3 swap = contGame.transform.position;
                contGame.transform.position = newGame.transform.position;
                newGame.transform.position = swap;
            }
            //unlock the mode switch
            if (GameManager.manager.unlockModes == true)
            {
                // Only the sprite changes here. The lives button becomes clickable in
                // NewGameOptions.
                livesRen.sprite = livesPic;
            }
        }
        else
        {
            savedData = false;//disable the continue button
        }
        //don't play the first animation if firstview if false
        if(firstView == false)
        {
            // firstView is static, so it survives scene reloads. A later visit skips the intro and
            // goes straight to the main menu.
            topAnims.enabled = false;//disable the top border animation
            bug.SetActive(false);//disable the fly bug

            birdAudio.enabled = true;//enable the bird sound
            songAudio.enabled = true;//enable the theme song playing

            blackFade.SetActive(true);//enable the black fade

            StartCoroutine(GameOrExit());//start the second start menu menu
            stillGamesRen.color = new Color32(50, 50, 50, 158);//set the still games button to be seen
        }
        else
        {
            // First visit: the menu buttons stay hidden until the intro ends and SetPressAnyActive
            // runs.
            firstView = false;//change first view to false
            contGame.SetActive(false);//disable the continue button
            newGame.SetActive(false);//disable the newgame button
            exit.SetActive(false);//disable the exit button
            norm.SetActive(false);//disable the normal
            lives.SetActive(false);//disable the lives button
        }
    }

    //called when the press any button is active
    public void SetPressAnyActive()
    {
        // Reached through TitleScreenDone when the intro ends.
        EventSystem.current.SetSelectedGameObject(pressAny, null);
        StartCoroutine(Fade(pressAnyRen, .5f, 1f));
        stillGamesRen.color = new Color32(50, 50, 50, 158);//set the still games button to be seen
        StartCoroutine(SetPressAny());
        inPressAny = true;
    }

    IEnumerator SetPressAny()
    {
        // Navigation turns on 0.7 s later, after the 0.5 s prompt fade.
        yield return new WaitForSeconds(.7f);
        EventSystem.current.sendNavigationEvents = true;
    }

    //switches to the three menu option
    public void PressedAnyButton()
    {
        StartCoroutine(GameOrExit());
    }

    //if player selected new game
    public void PressedNewGame()
    {
        StartCoroutine(NewGameOptions());
    }

    //if player selected continue
    public void PressedContinue()
    {
        GameManager.manager.Load();
        StartCoroutine(TransitionToSavedGame());
    }

    //if player selected exit
    public void PressedExit()
    {
        AreYouSureQuit();
    }

    void AreYouSureQuit()
    {
        //disable all buttons and activate the yes or no buttons
        saveQuit.SetActive(true);//activate the save quit screen
        // Main buttons go non-interactable so only the quit dialog takes input.
        contGameBut.interactable = false;
        newGameBut.interactable = false;
        exitBut.interactable = false;
        // Defaults to No, so an immediate confirm keeps the game running.
        EventSystem.current.SetSelectedGameObject(noQuit);
    }

    //if the player selected yes
    public void YesQuit()
    {
        // Application.Quit does nothing in the editor, so resetting firstView lets the intro play
        // again there.
        firstView = true;
        Application.Quit();
    }

    //if the player selected no
    public void NoQuit()
    {
        // GameOrExit re-enables the main buttons that AreYouSureQuit turned off.
        StartCoroutine(GameOrExit());
        saveQuit.SetActive(false);
    }

    //used in update for navigation events
    void Update()
    {
        //message if in main menu
        if (inPressAny && Input.anyKeyDown)
        {
            // GameOrExit clears inPressAny before its first wait, so one key press advances only
            // once.
            PressedAnyButton();
        }
        //message if in the new game screen, or the exit screen
        if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Cancel"))
        {
            // From options, cancel returns to the main menu. From the main menu it opens the quit
            // dialog, but only once navigation is on and the prompt has passed, so cancel is
            // ignored during fades.
            if (inOptions)
            {
                
                GoBackFromGameOptions();
            }
            //make sure that the press a button prompt has shown before checking this
            else if(EventSystem.current.sendNavigationEvents && !inPressAny)
            {
                PressedExit();
            }
        }
    }

    //the button options in the new new game


    //if the player selects normal
    public void PressedNormal()
    {
        GameManager.manager.curPlaytype = GameManager.Playtype.normal;
        //only ask for confirmation on existing file if the player has beaten the game
        if(savedData == true && GameManager.manager.chiBoss == false)
        {
            AreYouSure();
        }
        else
        {
            StartCoroutine(TransitionToNewGame());
        }
    }

    //if the player selected lives
    public void PressedLives()
    {
        // Unlike PressedNormal, savedData is not checked here.
        GameManager.manager.curPlaytype = GameManager.Playtype.lives;
        //only ask for confirmation on existing file if the player has beaten the game
        if (GameManager.manager.chiBoss == false)
        {
            AreYouSure();
        }
        else
        {
            StartCoroutine(TransitionToNewGame());
        }
    }
    //if the player selected yes
    public void PressedYes()
    {
        StartCoroutine(TransitionToNewGame());
    }

    //if the player selected no
    public void PressedNo()
    {
        StartCoroutine(NewGameOptions());//stay in the new game options menu
        areYouSure.SetActive(false);
        GameManager.manager.Load();
    }

    //if the player chose to go back to the game/exit menu
    public void GoBackFromGameOptions()
    {
        StartCoroutine(GameOrExit());
        areYouSure.SetActive(false);
        GameManager.manager.Load();
    }

    //called when the button is selected
    public void SelectButton(string butName)
    {
        // Names are matched per menu state. Main-menu names are ignored while inOptions is true
        // and the reverse, and unknown names do nothing.
        if(inOptions == false)
        {
            switch (butName)
            {
                case "New Game":
                    newGameAnim.SetTrigger("on");
                    break;
                case "Continue":
                    contGameAnim.SetTrigger("on");
                    break;
                case "Exit":
                    exitAnim.SetTrigger("on");
                    break;
                case "YesQuit":
                    yesQuitAnim.SetTrigger("on");
                    break;
                case "NoQuit":
                    noQuitAnim.SetTrigger("on");
                    break;
            }
        }
        else
        {
            switch (butName)
            {
                case "Norm":
                    normAnim.SetTrigger("on");
                    break;
                case "Lives":
                    livesAnim.SetTrigger("on");
                    break;
                case "Yes":
                    yesAnim.SetTrigger("on");
                    break;
                case "No":
                    noAnim.SetTrigger("on");
                    break;
            }
        }
        
    }

    //called when the button is deselected
    public void DeselectButton(string butName)
    {
        // Mirrors SelectButton with the off trigger. Names must match exactly.
        if (inOptions == false)
        {
            switch (butName)
            {
                case "New Game":
                    newGameAnim.SetTrigger("off");
                    break;
                case "Continue":
                    contGameAnim.SetTrigger("off");
                    break;
                case "Exit":
                    exitAnim.SetTrigger("off");
                    break;
                case "YesQuit":
                    yesQuitAnim.SetTrigger("off");
                    break;
                case "NoQuit":
                    noQuitAnim.SetTrigger("off");
                    break;
            }
        }
        else
        {
            switch (butName)
            {
                case "Norm":
                    normAnim.SetTrigger("off");
                    break;
                case "Lives":
                    livesAnim.SetTrigger("off");
                    break;
                case "Yes":
                    yesAnim.SetTrigger("off");
                    break;
                case "No":
                    noAnim.SetTrigger("off");
                    break;
            }
        }
    }

    //if pointer hovers over buttons
    public void ButtonPointer(string butName)
    {
        // Hovering selects the button, so mouse and keyboard share one highlighted button.
        if(inOptions == false)
        {
            switch (butName)
            {
                case "New Game":
                    EventSystem.current.SetSelectedGameObject(newGame);
                    break;
                case "Continue":
                    EventSystem.current.SetSelectedGameObject(contGame);
                    break;
                case "Exit":
                    EventSystem.current.SetSelectedGameObject(exit);
                    break;
                case "YesQuit":
                    EventSystem.current.SetSelectedGameObject(yesQuit);
                    break;
                case "NoQuit":
                    EventSystem.current.SetSelectedGameObject(noQuit);
                    break;
            }
        }
        else
        {
            switch (butName)
            {
                case "Norm":
                    EventSystem.current.SetSelectedGameObject(norm);
                    break;
                case "Lives":
                    EventSystem.current.SetSelectedGameObject(lives);
                    break;
                case "Yes":
                    EventSystem.current.SetSelectedGameObject(yes);
                    break;
                case "No":
                    EventSystem.current.SetSelectedGameObject(no);
                    break;
            }
        }
    }

    //stop animation when game is likely to pause
    public void ButtonPointerClick(string butName)
    {
        // Only New Game is handled. Any other name does nothing.
        switch (butName)
        {
            case "New Game":
                newGameAnim.SetTrigger("off");
                break;
        }
    }

    /// <summary>
    /// Norm and lives go non-interactable so only yes or no can be picked. No is preselected, so an
    /// immediate confirm keeps the existing file.
    /// </summary>
    void AreYouSure()
    {
        areYouSure.SetActive(true);//activate the are you sure screen
        normBut.interactable = false;
        livesBut.interactable = false;
        EventSystem.current.SetSelectedGameObject(no);
    }

	/// <summary>
	/// The canvas hides at once. NewGameReset runs before the 13 s wait, and scene 1 loads after
	/// it.
	/// </summary>
	IEnumerator TransitionToNewGame()//go from the menu to the new game in-level
	{
        //fade to a black screen while the audio fades out
        greenScreen.SetTrigger("fade-in");
        canvasGroup.alpha = 0;
        birds.StartFadeOut();
        song.StartFadeOut();
        GameManager.manager.NewGameReset();
        yield return new WaitForSeconds(13f);
        Application.LoadLevel(1);

    }

    /// <summary>
    /// Loads the currentScene read by the Load in PressedContinue, after the shorter quick fade and
    /// an 8 s wait.
    /// </summary>
    IEnumerator TransitionToSavedGame()
    {

        greenScreen.Play("quick-fade-in");
        canvasGroup.alpha = 0;
        birds.StartFadeOut();
        song.StartFadeOut();
        yield return new WaitForSeconds(8f);
        Application.LoadLevel(GameManager.manager.currentScene);
    }

    /// <summary>
    /// Clears both state flags and blocks navigation while the main buttons fade in over 1.5 s. The
    /// selection is set and navigation turned back on after 0.4 s.
    /// </summary>
    IEnumerator GameOrExit()
    {
        inPressAny = false;
        inOptions = false;
        EventSystem.current.sendNavigationEvents = false;
        StartCoroutine(Fade(pressAnyRen, 1f, 0f));
        StartCoroutine(Fade(normRen, 1f, 0f));
        StartCoroutine(Fade(livesRen, 1f, 0f));
        pressAnyBut.interactable = false;
        contGame.SetActive(true);
        newGame.SetActive(true);
        exit.SetActive(true);
        norm.SetActive(false);
        lives.SetActive(false);
        newGameBut.interactable = true;
        if (savedData == true)//enable continue game button only if save manager has data
        {
            contGameBut.interactable = true;
        }
        //disable it
        else if(savedData == false || GameManager.manager.chiBoss == true)
        {
            contGameBut.interactable = false;
        }
        exitBut.interactable = true;
        normBut.interactable = false;
        livesBut.interactable = false;
        StartCoroutine(Fade(newGameRen, 1.5f, 1f));
        StartCoroutine(Fade(contGameRen, 1.5f, 1f));
        StartCoroutine(Fade(exitRen, 1.5f, 1f));
        yield return new WaitForSeconds(.4f);
        if (savedData == true && GameManager.manager.chiBoss == false)//don't show new game button as current selected
        {
            EventSystem.current.SetSelectedGameObject(contGame);
        }
        else//if there is no saved data, start with the new game selected
        {
            EventSystem.current.SetSelectedGameObject(newGame);
        }
        EventSystem.current.sendNavigationEvents = true;
    }

    /// <summary>
    /// Navigation stays off for 0.3 s while norm and lives fade in over 0.5 s. Lives is clickable
    /// only when unlockModes is set.
    /// </summary>
    IEnumerator NewGameOptions()
    {
        EventSystem.current.sendNavigationEvents = false;//can't select anything while animating
        norm.SetActive(true);
        lives.SetActive(true);
        newGameBut.interactable = false;
        contGameBut.interactable = false;
        exitBut.interactable = false;
        normBut.interactable = true;
        if (GameManager.manager.unlockModes == true)
        {
            livesBut.interactable = true;
        }
        else
        {
            livesBut.interactable = false;
        }
        inOptions = true;
        EventSystem.current.SetSelectedGameObject(norm);
        yield return new WaitForSeconds(.1f);
        StartCoroutine(Fade(normRen, .5f, 1f));
        StartCoroutine(Fade(livesRen, .5f, 1f));
        yield return new WaitForSeconds(.2f);
        EventSystem.current.sendNavigationEvents = true;
    }

    /// <summary>
    /// Color.Lerp clamps its factor, so the last frame lands exactly on alpha a. A t of 0 skips the
    /// loop and leaves the color unchanged.
    /// </summary>
    IEnumerator Fade(Image ren, float t, float a)
    {
        float timer = 0;
        Color startColor = ren.color;
        Color endColor = new Color(ren.color.r, ren.color.g, ren.color.b, a);
        while (timer < t)
        {

            timer += Time.deltaTime;
            ren.color = Color.Lerp(startColor, endColor, timer/t);
            yield return null;
        }
    }

    
}
