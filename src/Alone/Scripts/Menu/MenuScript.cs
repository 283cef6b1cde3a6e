/*
 * Runs the menus and HUD around a game. It routes mouse input through the ButtonManager on the
 * same object and maps the collider of each released button to an action in OnButton. It reacts to
 * GameCommunication events by showing and hiding the main, pause, game-over and in-game screens.
 * The play collider starts the game through GameStart, which raises GameStart for every listener.
 * Game end hides the HUD, plays the death animation and then fills in the game-over statistics
 * from GameController. The static instance lets other scripts, such as PowerUpManager, update the
 * heart display.
 */
using UnityEngine;
using System.Collections;

public class MenuScript : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject gameGUI;
    public GameObject pauseMenu;
    public GameObject gameoverMenu;
    
    public static MenuScript instance;

    public bool gameStarted = false;
    
    ButtonManager buttonManager;
    
    public Transform finalDotPosition;
    public GameObject dot;
    public GameObject youDiedAnimation;
    
    // main menu buttons
    public Collider playButtonCollider;
    public Collider soundButtonCollider;
    public Collider gameOverScreenPlayAgainCollider;
    public Collider gameOverScreenQuitCollider;
    public Collider CreditsButtonCollider;
    public Collider ExitButtonCollider;
    
    // pause buttons
    public Collider pauseResume;
    public Collider pauseExit;
    
    //gameover screen
    public TextMesh killsText;
    public TextMesh dotsText;
    public TextMesh timeText;
    public TextMesh pointsText;
    
    public Renderer half1;
    public Renderer half2;
    public Renderer half3;
    public Renderer full1;
    public Renderer full2;
    public Renderer full3;
    
    
    public Renderer soundOn;
    public Renderer soundOff;
    
    public Transform hearthParent;
    public Transform pointsParent;
    
    void Awake()
    {
        // Needs a ButtonManager on this object and this object's camera before Update first calls
        // into it. The instance is set in Awake so it already exists when other objects run Start.
        buttonManager = GetComponent<ButtonManager>();
        buttonManager.Init(camera, OnButton);
        instance = this;
    }
    
	// Use this for initialization
	void Start ()
    {
        GameCommunication.GameStart += GameCommunication_GameStart;
        GameCommunication.GamePause += GamePaused;
        GameCommunication.GameUnpause += GameUnpaused;
        GameCommunication.GameEnd += GameOver;
        
        // actors on main menu appearance
        iTween.MoveTo(dot, iTween.Hash("position",finalDotPosition.localPosition,"time",2f,"delay",1f,"easetype","easeOutBounce","islocal",true));
        // Alpha starts at zero, so the fade that begins at 1.3 s brings the dot in from invisible
        // while the bounce move (1 s delay, 2 s long) is still under way.
        dot.renderer.material.color = new Color(1f, 1f, 1f, 0f);
        iTween.FadeTo(dot, iTween.Hash("alpha", 1f, "time", 1f, "delay", 1.3f));
	}

    void OnDestroy()
    {
        GameCommunication.GameStart -= GameCommunication_GameStart;
        GameCommunication.GamePause -= GamePaused;
        GameCommunication.GameUnpause -= GameUnpaused;
        GameCommunication.GameEnd -= GameOver;
    }

    private void GameCommunication_GameStart()
    {
        hearthParent.gameObject.SetActive(true);
        pointsParent.gameObject.SetActive(true);
    }
    
    void Update()
    {
        // main menu input
        if(Input.GetMouseButton(0))
        {
            // Called on every frame the button is held, which keeps a Button's highlight alive
            // through its per-frame touch check.
            buttonManager.OnButtonDown();
        }
        
        if(Input.GetMouseButtonUp(0))
        {
            buttonManager.OnButtonUp();    
        }
        
        // Escape only pauses; resuming goes through the pauseResume collider.
        if(Input.GetKeyDown(KeyCode.Escape) && !GameCommunication.paused)
        {
            GameCommunication.CallGamePause();
        }
    }

    /// <summary>
    /// Lives from 0 to 6 light one more renderer per life, in the order half1, full1, half2, full2,
    /// half3, full3; for example, 3 shows half1, full1 and half2. Any other value matches no case
    /// and leaves the display unchanged.
    /// </summary>
    public void SetLifes(int lifes)
    {
        switch(lifes)
        {
            case 0:
                full1.enabled = false;
                full2.enabled = false;
                full3.enabled = false;
                
                half1.enabled = false;
                half2.enabled = false;
                half3.enabled = false;
            break;
            
            case 1:
                full1.enabled = false;
                full2.enabled = false;
                full3.enabled = false;
                
                half1.enabled = true;
                half2.enabled = false;
                half3.enabled = false;
            break;
            
            case 2:
                full1.enabled = true;
                full2.enabled = false;
                full3.enabled = false;
                
                half1.enabled = true;
                half2.enabled = false;
                half3.enabled = false;
            break;
            
            case 3:
                full1.enabled = true;
                full2.enabled = false;
                full3.enabled = false;
                
                half1.enabled = true;
                half2.enabled = true;
                half3.enabled = false;
            break;
            
            case 4:
                full1.enabled = true;
                full2.enabled = true;
                full3.enabled = false;
                
                half1.enabled = true;
                half2.enabled = true;
                half3.enabled = false;
            break;
            
            case 5:
                full1.enabled = true;
                full2.enabled = true;
                full3.enabled = false;
                
                half1.enabled = true;
                half2.enabled = true;
                half3.enabled = true;
            break;
            
            case 6:
                full1.enabled = true;
                full2.enabled = true;
                full3.enabled = true;
                
                half1.enabled = true;
                half2.enabled = true;
                half3.enabled = true;
            break;
        }
    }

    private void GamePaused()
    {
        // A time scale of 0 also stops physics steps and scaled-time waits such as WaitForSeconds.
        Time.timeScale = 0f;
        pauseMenu.SetActive(true);
        Debug.Log("game's paused");
    }

    private void GameUnpaused()
    {
        Time.timeScale = 1f;
        pauseMenu.SetActive(false);
        
        Debug.Log("game's unpaused");
    }
    
    // play button animation begins players flight.
    private void GameStart()
    {
        // Reached only from the play collider; unlike play-again, it also hides the main menu and
        // sets gameStarted.
        gameStarted = true;
        mainMenu.SetActive(false);
        gameGUI.SetActive(true);
        GameCommunication.CallGameStart();
    }

    private void GameOver()
    {
        // Hides the heart and points HUD; GameCommunication_GameStart shows them again on the next
        // start.
        pointsParent.gameObject.SetActive(false);
        hearthParent.gameObject.SetActive(false);
        StartCoroutine(GameOverCoroutine());
    }

    private IEnumerator GameOverCoroutine()
    {
        gameGUI.SetActive(false);
        youDiedAnimation.SetActive(true);
        // Uses scaled time, so the death animation stays up for five game seconds before the
        // statistics appear.
        yield return new WaitForSeconds(5f);
        youDiedAnimation.SetActive(false);
        gameoverMenu.SetActive(true);
        
        // Statistics are read only after the wait, so they show GameController's values at that
        // moment.
        killsText.text = GameController.instance.enemiesKilled.ToString();
        dotsText.text = GameController.instance.dotsGathered.ToString();
        timeText.text = GameController.instance.time.ToString();
        pointsText.text = GameController.instance.points.ToString();
    }
    
    // buttons
    void OnButton(Collider col, bool state)
    {
        // Colliders are tested in order and only the first match acts; the state argument is not
        // used.
        if(col == playButtonCollider)
        {
            GameStart();
            Debug.Log("play button clicked");
        }
        else if(col == soundButtonCollider)
        {
            Debug.Log("sound button clicked");
            // Toggles music based on SoundManager's current flag and swaps the icons to show the
            // new setting.
            if(SoundManager.instance.musicON)
            {
                soundOff.enabled = true;
                soundOn.enabled = false;
                SoundManager.instance.MusicOff();
            }
            else
            {
                soundOff.enabled = false;
                soundOn.enabled = true;
                SoundManager.instance.MusicOn();
            }
        }
        else if(col == gameOverScreenPlayAgainCollider)
        {
            gameoverMenu.SetActive(false);
            gameGUI.SetActive(true);
            // Play-again skips GameStart, so gameStarted and the main menu are left as they are.
            GameCommunication.CallGameStart();
        }
        else if(col == gameOverScreenQuitCollider)
        {
            gameoverMenu.SetActive(false);
            // Quitting returns to the main menu without resetting gameStarted.
            mainMenu.SetActive(true);
        }
        else if(col == CreditsButtonCollider)
        {
            Application.OpenURL("http://credits.example/video");
        }
        else if(col == ExitButtonCollider)
        {
            Application.Quit();
        }
        else if(col == pauseResume)
        {
            GameCommunication.CallGameUnpause();
        }
        else if(col == pauseExit)
        {
            Application.Quit();
        }
    }
}
