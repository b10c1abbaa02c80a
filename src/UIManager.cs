/*
 * Drives the game's menus, tutorial overlays and setting icons, and seeds PlayerPrefs keys with
 * defaults on first launch. Awake sets the static instance and reads the tutorial flags before any
 * Start runs, and Start fills the score and gold labels from PlayerPrefs and GameManager. Update
 * maps the Escape key to whichever panel or screen is on top, calling GameManager, SoundManager,
 * WebTextFileChecker and this class's own exit methods. The mm and gm flags record which panel is
 * open so Escape can close it. The tutorial coroutines time the mark, blur and panel steps while
 * GameManager dragging is switched off.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and other scripts reach the manager through it; if several exist, the last
    /// Awake to run wins.
    /// </summary>
    public static UIManager instance;

    public Text scoreText, highscoreText, goldText, needGoldText, needBackText;

    public Text mainMenuHighScore, mainMenuCores;
    public Text gameOverMenuScore, gameOverMenuCores;

    public GameObject Joker;

    public GameObject soundImgOn, soundImgOff, stopSoundImgOn, stopSoundImgOff;

    public GameObject settingMusicOn, settingMusicOff, stopMusicOn, stopMusicOff;

    public GameObject nightImg, dayImg;

    public GameObject colorPaletMenu, settingsMenu, freeMenu, languagesMenu;

    public GameObject gameOverPanel;

    public GameObject goldAnimation;

    public GameObject allTutorials, fusionTutorial, fusierTutorialBtn, fusierMark, passiveTutorial, backQuestionMark, doubleCoreX;

    public RectTransform passiveMark;

    public Image LanguageSmallImg;

    public Text startButtonText;

    public Button[] fbShareButtons, videoButtons;

    /// <summary>
    /// Panel flags are set when a panel opens and cleared when it exits, and Update checks them in
    /// a fixed order to decide what Escape closes.
    /// </summary>
    public bool shopActive;
    private bool mmSettinsActive, mmFreeActive;

    /// <summary>
    /// Cleared after Escape stops a game, so a second Escape in StartGame does nothing until it is
    /// set true again.
    /// </summary>
    public bool backButtonActive = true;

    public bool gmBackActive, gmStopActive, gmPassiveTutActive, gmFuserTutActive;

    private void Awake()
    {
        instance = this;

        // A missing key means first launch. A value of 0 shows the fusion tutorial button and
        // mark, and FusionTutorialActive writes 1 so they stay hidden on later launches.
        if (!PlayerPrefs.HasKey("FusierTutorial"))
        {
            PlayerPrefs.SetInt("FusierTutorial", 0);
        }

        if (PlayerPrefs.GetInt("FusierTutorial") == 0)
        {
            fusierTutorialBtn.SetActive(true);
            fusierMark.SetActive(true);
        }
        else
        {
            fusierTutorialBtn.SetActive(false);
            fusierMark.SetActive(false);
        }

        // Stored as 0 until PassiveTutorialActive writes 1.
        if (!PlayerPrefs.HasKey("PassiveTutorial"))
        {
            PlayerPrefs.SetInt("PassiveTutorial", 0);
        }

        if (!PlayerPrefs.HasKey("BackTutorial"))
        {
            PlayerPrefs.SetInt("BackTutorial", 0);
        }

        // Once BackTutorial is 1, the back question mark starts hidden.
        if(PlayerPrefs.GetInt("BackTutorial")==1)
        {
            backQuestionMark.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Each key below is written only when missing, so existing progress is kept. The main menu
        // high score label is filled only on this first-run path, while highscoreText is set on
        // every run further down.
        if (!PlayerPrefs.HasKey("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore", 0);
            mainMenuHighScore.text = PlayerPrefs.GetInt("HighScore").ToString();
        }

        if (!PlayerPrefs.HasKey("HighTurnCount"))
        {
            PlayerPrefs.SetInt("HighTurnCount", 0);
        }

        if (!PlayerPrefs.HasKey("Minutes"))
        {
            PlayerPrefs.SetInt("Minutes", 0);
        }

        if (!PlayerPrefs.HasKey("Seconds"))
        {
            PlayerPrefs.SetInt("Seconds", 0);
        }

        // Without a stored Gold value, the GameManager gold starts at 0 and the main menu core
        // count shows 0.
        if (!PlayerPrefs.HasKey("Gold"))
        {
            GameManager.instance.Gold = 0;
            mainMenuCores.text = "0";
        }

        if (!PlayerPrefs.HasKey("GameGold"))
        {
            PlayerPrefs.SetFloat("GameGold", 0f);
        }

        if (!PlayerPrefs.HasKey("Tutorial"))
        {
            PlayerPrefs.SetInt("Tutorial", 0);
        }

        if (!PlayerPrefs.HasKey("Save"))
        {
            PlayerPrefs.SetInt("Save", 0);
        }

        if (!PlayerPrefs.HasKey("PreviousScore"))
        {
            PlayerPrefs.SetInt("PreviousScore", 0);
        }

        if (!PlayerPrefs.HasKey("PreviousTurn"))
        {
            PlayerPrefs.SetInt("PreviousTurn", 0);
        }

        if (!PlayerPrefs.HasKey("PreviousNeedJoker"))
        {
            PlayerPrefs.SetInt("PreviousNeedJoker", 0);
        }

        if (!PlayerPrefs.HasKey("PreviousNeedBack"))
        {
            PlayerPrefs.SetInt("PreviousNeedBack", 0);
        }

        if (!PlayerPrefs.HasKey("PreviousPossibilityCounter"))
        {
            PlayerPrefs.SetInt("PreviousPossibilityCounter", 0);
        }

        // GetInt returns 0 for an absent key, so these labels show 0 rather than failing when a
        // key was never written.
        scoreText.text = "0";
        highscoreText.text = PlayerPrefs.GetInt("HighScore").ToString();

        goldText.text = PlayerPrefs.GetInt("Gold").ToString();
        // The joker and back prices come from GameManager, whose instance must already be set.
        needGoldText.text = GameManager.instance.NeedJokerGold.ToString();
        needBackText.text = GameManager.instance.NeedBackGold.ToString();
    }

    private void Update()
    {
        // Only the first matching branch runs, so the order is the priority. Shop comes first,
        // then settings, the free panel and the main menu quit. After those come the in-game back,
        // stop and tutorial overlays, the game screens, and last the game over screen.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(shopActive)
            {
                GameManager.instance.PurchaseExit();
                SoundManager.instance.PlaySingle(10);

            }
            else if(mmSettinsActive)
            {
                SoundManager.instance.PlaySingle(10);
                SettingsExit();
            }
            else if(mmFreeActive)
            {
                // The free panel's timer is stopped before the panel closes.
                WebTextFileChecker.instance.StopTimeCounter();
                FreePanelExitAnim();
                SoundManager.instance.PlaySingle(10);
            }
            else if (GameManager.instance.activeScreen.Equals(ScreenTypes.MainMenu))
            {
                // Escape on the main menu quits the application. This check comes before the
                // in-game flags, so those flags have no effect there.
                SoundManager.instance.PlaySingle(10);
                Application.Quit();
            }
            else if (gmBackActive)
            {
                GameManager.instance.BackGameNoExit();
                SoundManager.instance.PlaySingle(10);
            }
            else if (gmStopActive)
            {
                GameManager.instance.StopGameExit();
                SoundManager.instance.PlaySingle(10);
            }
            else if (gmPassiveTutActive)
            {
                PassiveTutorialDisable();
                SoundManager.instance.PlaySingle(10);
            }
            else if (gmFuserTutActive)
            {
                FusionTutorialPassive();
                SoundManager.instance.PlaySingle(10);
            }
            else if ((backButtonActive && GameManager.instance.activeScreen.Equals(ScreenTypes.StartGame)) || GameManager.instance.activeScreen.Equals(ScreenTypes.TutorialLevelFirst) || GameManager.instance.activeScreen.Equals(ScreenTypes.TutorialLevelSecond))
            {
                // In a game or in either tutorial level, Escape blurs the screen and stops the
                // game. Clearing backButtonActive blocks a second stop from StartGame, but the
                // tutorial levels ignore that flag.
                SoundManager.instance.PlaySingle(0);
                StopCoroutine(StopBlur());
                StartCoroutine(StopBlur());
                backButtonActive = false;
            }
            else if (GameManager.instance.activeScreen.Equals(ScreenTypes.GameOver))
            {
                // From game over, Escape returns to the main menu.
                SoundManager.instance.PlaySingle(0);
                GameManager.instance.GameOverToMainMenu();
            }
        }
    }

    public void SetVisible()
    {
        // Activates the joker object only if it is off, so calling again does nothing.
        if (!Joker.activeSelf)
            Joker.SetActive(true);
    }

    public void ColorPallet()
    {
        // ColorPallet and ColorPalletExit fire the same trigger, so the animator's transitions
        // decide whether the menu opens or closes.
        colorPaletMenu.GetComponent<Animator>().SetTrigger("stop");
    }

    public void ColorPalletExit()
    {
        colorPaletMenu.GetComponent<Animator>().SetTrigger("stop");
    }

    public void Settings()
    {
        // The panel is activated before the trigger so its Animator can receive it, and the flag
        // lets Escape call SettingsExit.
        settingsMenu.SetActive(true);
        mmSettinsActive = true;
        settingsMenu.GetComponent<Animator>().SetTrigger("stop");
    }

    public void SettingsExit()
    {
        // Exit leaves the panel active and only fires the trigger.
        mmSettinsActive = false;
        settingsMenu.GetComponent<Animator>().SetTrigger("stop");
    }

    public void FreePanelAnim()
    {
        freeMenu.SetActive(true);
        mmFreeActive = true;
        freeMenu.GetComponent<Animator>().SetTrigger("stop");
    }

    public void FreePanelExitAnim()
    {
        mmFreeActive = false;
        freeMenu.GetComponent<Animator>().SetTrigger("stop");

        // Gold is replaced by the gift value, not increased by it. A pending gift is applied once
        // and its flag is cleared. Otherwise any nonzero gift value is applied again, so
        // giftGoldValue 50 sets Gold to 50 on every exit.
        if (GameManager.instance.giftGold)
        {
            GameManager.instance.Gold = GameManager.instance.giftGoldValue;
            GameManager.instance.giftGold = false;
        }
        else if (GameManager.instance.giftGoldValue != 0)
        {
            GameManager.instance.Gold = GameManager.instance.giftGoldValue;
        }

        
    }

    public void Languages()
    {
        // Fires the trigger on both menus, moving settings along while languages opens.
        settingsMenu.GetComponent<Animator>().SetTrigger("stop");
        languagesMenu.GetComponent<Animator>().SetTrigger("stop");
    }

    public void LanguagesExit()
    {
        languagesMenu.GetComponent<Animator>().SetTrigger("stop");
    }

    public void GameOver()
    {
        gameOverPanel.GetComponent<Animator>().SetTrigger("stop");
    }

    public void GameOverExit()
    {
        gameOverPanel.GetComponent<Animator>().SetTrigger("stop");
    }

    public void GoldAnimation(int goldValue)
    {
        goldAnimation.gameObject.SetActive(true);
        // For goldValue 25 the label reads "+25 cores".
        goldAnimation.GetComponent<Text>().text = "+" + (goldValue).ToString() +" cores";
        goldAnimation.GetComponent<Animator>().SetTrigger("goldScale");
    }

    public void LanguageSystem(SystemLanguage _language)
    {
        // Each listed language picks a fixed index in TileStyleHolder.Flags, so the Flags array
        // order must match these indices. Languages not listed keep the current sprite.
        switch (_language)
        {
            case (SystemLanguage.German):
                LanguageSmallImg.sprite = TileStyleHolder.instance.Flags[7].flagSprite;
            break;
            case (SystemLanguage.English):
                LanguageSmallImg.sprite = TileStyleHolder.instance.Flags[0].flagSprite;
            break;
            case (SystemLanguage.Spanish):
                LanguageSmallImg.sprite = TileStyleHolder.instance.Flags[6].flagSprite;
            break;
            case (SystemLanguage.French):
                LanguageSmallImg.sprite = TileStyleHolder.instance.Flags[2].flagSprite;
            break;
            case (SystemLanguage.Italian):
                LanguageSmallImg.sprite = TileStyleHolder.instance.Flags[3].flagSprite;
            break;
            case (SystemLanguage.Portuguese):
                LanguageSmallImg.sprite = TileStyleHolder.instance.Flags[5].flagSprite;
            break;
            case (SystemLanguage.Russian):
                LanguageSmallImg.sprite = TileStyleHolder.instance.Flags[4].flagSprite;
            break;
            case (SystemLanguage.Turkish):
                LanguageSmallImg.sprite = TileStyleHolder.instance.Flags[1].flagSprite;
                break;
        }
    }

    public void ChangeSoundIMG(int _index)
    {
        // An index of 0 shows the on images in both the settings and stop menus, and 1 shows the
        // off images. Any other index changes nothing.
        if(_index == 0)
        {
            soundImgOn.SetActive(true);
            stopSoundImgOn.SetActive(true);

            soundImgOff.SetActive(false);
            stopSoundImgOff.SetActive(false);
        }
        else if(_index==1)
        {
            soundImgOn.SetActive(false);
            stopSoundImgOn.SetActive(false);

            soundImgOff.SetActive(true);
            stopSoundImgOff.SetActive(true);
        }
    }

    public void ChangeMusicIMG(int _index)
    {
        // Uses the same 0 and 1 scheme as ChangeSoundIMG, applied to the music icons.
        if(_index == 0)
        {
            settingMusicOn.SetActive(true);
            stopMusicOn.SetActive(true);

            settingMusicOff.SetActive(false);
            stopMusicOff.SetActive(false);
        }
        else if (_index == 1)
        {
            settingMusicOn.SetActive(false);
            stopMusicOn.SetActive(false);

            settingMusicOff.SetActive(true);
            stopMusicOff.SetActive(true);
        }
    }

    public void ChangeDayNightIMG(int _index)
    {
        // An index of 0 shows the day image and 1 the night image; other values leave both
        // unchanged.
        if (_index == 0)
        {
            dayImg.SetActive(true);
            nightImg.SetActive(false);
        }
        else if (_index == 1)
        {
            dayImg.SetActive(false);
            nightImg.SetActive(true);
        }
    }

    public void OpenFacebookPage()
    {
        // Each of these opens a fixed address through Application.OpenURL, and the app schemes
        // need a handler on the device.
        Application.OpenURL("fb://page/000000000000000");
    }

    public void OpenTwitterPage()
    {
        Application.OpenURL("twitter://user?screen_name=examplestudio");
    }

    public void OpenWebSite()
    {
        Application.OpenURL("http://www.studio.example/");
    }

    public void OpenMarket()
    {
        Application.OpenURL("market://details?id=com.example.game");
    }

    public void FbButtonsActive()
    {
        // Toggles interactable on every share button; an empty array leaves nothing to change.
        foreach(Button _btn in fbShareButtons)
        {
            _btn.interactable = true;
        }
    }

    public void FbButtonsPassive()
    {
        foreach (Button _btn in fbShareButtons)
        {
            _btn.interactable = false;
        }
    }

    public void VideoActive()
    {
        // Does the same for the video buttons.
        foreach (Button _btn in videoButtons)
        {
            _btn.interactable = true;
        }
    }

    public void VideoPassive()
    {
        foreach (Button _btn in videoButtons)
        {
            _btn.interactable = false;
        }
    }

    public void AllTutorialsActive()
    {
        allTutorials.SetActive(true);
        allTutorials.GetComponent<Animator>().SetTrigger("Appear");
    }

    public void AllTutorialsPassive()
    {
        // Leaves the object active and only fires the trigger, as FusionTutorialPassive and
        // PassiveTutorialDisable also do.
        allTutorials.GetComponent<Animator>().SetTrigger("Appear");
    }

    public void FusionTutorialActive()
    {
        // Shown at most once: writing 1 makes later calls skip, and Awake hides the button on
        // later launches.
        if (PlayerPrefs.GetInt("FusierTutorial") == 0)
        {
            // The flag lets Escape close the panel through FusionTutorialPassive.
            gmFuserTutActive = true;
            fusierTutorialBtn.SetActive(false);
            fusierMark.SetActive(false);
            fusionTutorial.SetActive(true);
            fusionTutorial.GetComponent<Animator>().SetTrigger("Appear");
            PlayerPrefs.SetInt("FusierTutorial", 1);
        }
    }

    public void FusionTutorialPassive()
    {
        gmFuserTutActive = false;
        fusionTutorial.GetComponent<Animator>().SetTrigger("Appear");
    }

    public void PassiveTutorialActive()
    {
        // Dragging stays off until MarkPassive turns it back on, 0.7 s after
        // PassiveTutorialDisable.
        GameManager.instance.draggingActive = false;
        gmPassiveTutActive = true;
        // Stored as 1 as soon as the tutorial starts, before its panel appears.
        PlayerPrefs.SetInt("PassiveTutorial", 1);

        StopCoroutine(PassiveBlur());
        StartCoroutine(PassiveBlur());
    }

    public void PassiveTutorialDisable()
    {
        gmPassiveTutActive = false;
        passiveTutorial.GetComponent<Animator>().SetTrigger("Appear");

        StopCoroutine(MarkPassive());
        StartCoroutine(MarkPassive());
    }

    IEnumerator PassiveBlur()
    {
        // Timeline from the start: the mark appears at 0.2 s, the blur at 1.4 s, and the saved
        // blur and panel at 1.6 s.
        yield return new WaitForSeconds(0.2f);

        passiveMark.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.2f);

        BlurEffect.instance.BlurActive();

        yield return new WaitForSeconds(0.2f);
        BlurEffect.instance.BlurSaveScreen(8);
        passiveTutorial.SetActive(true);
        passiveTutorial.GetComponent<Animator>().SetTrigger("Appear");
    }

    IEnumerator StopBlur()
    {
        // The blur starts first; after 0.2 s the saved blur is set and GameManager stops the game.
        BlurEffect.instance.BlurActive();
        yield return new WaitForSeconds(0.2f);
        BlurEffect.instance.BlurSaveScreen(0);
        GameManager.instance.StopGame();
    }

    IEnumerator MarkPassive()
    {
        // Waits 0.7 s, so the hide runs after the panel trigger has fired, then restores dragging.
        yield return new WaitForSeconds(0.7f);

        passiveMark.gameObject.SetActive(false);
        GameManager.instance.draggingActive = true;
    }
}
