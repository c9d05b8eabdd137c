/*
 * Drives the menu and in-level overlay UI. Button handlers slide, rotate and fade controls with
 * DOTween, and a private menuState picks the layout each click of the menu button moves to. Start
 * subscribes to dispatcher events, so return navigation, purchase-window closing and game over
 * reach handlers here as well as clicks. Tweens that deactivate objects on completion carry the id
 * "disableItems" or "disablePurchaseWindow". Where this class reopens those objects, it first
 * kills tweens by that id so a pending OnComplete cannot hide them again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class UIMenuManager : MonoBehaviour
{
    public AAPanelManager aa_panel_manager;

    /// <summary>
    /// Selects which branch OnMenuButtonClick runs. Main and Dropped belong to the pre-level menu,
    /// and Pause and Resume to the in-level overlay. OnStartButtonClick is the only place that
    /// moves from the first pair to the second.
    /// </summary>
    MenuState menuState;

    public GameObject OptionMenu;
    public GameObject TutorialText;
    public GameObject DeviceIDText;

    public Button MenuButton;
    public Button MusicButton;
    public Button SFXButton;
    public Button ResetTutorialButton;
    public Button RestartButton;
    public Button QuitButton;
    public Button VerificationButton_1;
    public Button VerificationButton_2;
    public Button CreditButton;
    public Button PaymentRecoveryButton;
    public Button CDButton;
    public Button ZenmodeButton;
    public Button StartButton;
    public Button SwitchSceneButton;

    public Text SFXButtonText;
    public Text HighestScoreText;
    public Text CurrentScoreText;
    public Image MenuLineImage1;
    public Image MenuLineImage2;
    public Image MenuLineImage3;
    public Image StartSplashImage;

    public CanvasGroup creditCanvasGroup;
    public CanvasGroup purchaseWindowCanvasGroup;
    public CanvasGroup GameOverCanvasGroup;

    /// <summary>
    /// Set when the credits panel opens and cleared when UIReturn closes it, so the first return
    /// closes credits and a second return folds the dropped menu.
    /// </summary>
    bool CreditCanvasOut = false;

    private void Awake()
    {

    }

    void Start()
    {
        // UnlockContent is routed to PurchaseWindowClose, so unlocking content also fades the
        // purchase window out.
        EventDispatcher.access.addEventHandler("UIReturn", UIReturn);
        EventDispatcher.access.addEventHandler("PurchaseWindowClose", PurchaseWindowClose);
        EventDispatcher.access.addEventHandler("UnlockContent", PurchaseWindowClose);
        EventDispatcher.access.addEventHandler("GameOver", GameOver);

        // Deactivates the splash only after it has fully faded over one second.
        StartSplashImage.DOFade(0, 1.0f).OnComplete(() => { StartSplashImage.gameObject.SetActive(false); });
        // Tweens created after this line keep animating while Time.timeScale is zero; the splash
        // fade above is created before the setting is made.
        DOTween.defaultTimeScaleIndependent = true;
    }

    public void OnMenuButtonClick()
    {
        MusicManager.access.PlaySoundEffect("button1", Vector3.zero, 0.6f, 1.0f, 0.0f);
        // Stops any rotation still running on the button so the rotation started below begins from
        // the current angle instead of competing with an unfinished one.
        MenuButton.transform.DOKill();

        // Main to Dropped: cancels a pending OptionMenu deactivation from an earlier fold, then
        // shows the menu. Button slide durations step by 0.25 s (0.5, 0.75, 1.0, 1.25, 1.5), so
        // the buttons settle one after another.
        if (menuState == MenuState.Main)
        {
            DOTween.Kill("disableItems");
            OptionMenu.SetActive(true);
            MenuButton.transform.DORotate(new Vector3(0, 0, -90.0f), 2f).SetEase(Ease.OutElastic, 0.5f);
            menuState = MenuState.Dropped;

            MusicButton.GetComponent<RectTransform>().DOAnchorPosX(25, 0.5f).SetEase(Ease.OutBack);
            SFXButton.GetComponent<RectTransform>().DOAnchorPosX(25, 0.75f).SetEase(Ease.OutBack);
            ResetTutorialButton.GetComponent<RectTransform>().DOAnchorPosX(25, 1.0f).SetEase(Ease.OutBack);
            QuitButton.GetComponent<RectTransform>().DOAnchorPosX(25, 1.25f).SetEase(Ease.OutBack);
            VerificationButton_1.GetComponent<RectTransform>().DOAnchorPosX(25, 1.5f).SetEase(Ease.OutBack);
            CreditButton.GetComponent<RectTransform>().DOAnchorPosX(0, 1.5f).SetEase(Ease.OutBack);
            PaymentRecoveryButton.GetComponent<RectTransform>().DOAnchorPosX(-160, 1.5f).SetEase(Ease.OutBack);
            ZenmodeButton.GetComponent<RectTransform>().DOAnchorPosX(300, 1.5f).SetEase(Ease.OutBack);

        }
        else if (menuState == MenuState.Dropped)
        {
            // Dropped to Main: reverses the slides. Only the CreditButton tween carries
            // disableItems, so OptionMenu is deactivated when that 1.5 s tween ends, no earlier
            // than the other slides.
            MenuButton.transform.DORotate(new Vector3(0, 0, 0), 1.5f).SetEase(Ease.OutElastic, 0.5f);
            menuState = MenuState.Main;

            MusicButton.GetComponent<RectTransform>().DOAnchorPosX(-200, 0.5f).SetEase(Ease.OutBack);
            SFXButton.GetComponent<RectTransform>().DOAnchorPosX(-200, 0.75f).SetEase(Ease.OutBack);
            ResetTutorialButton.GetComponent<RectTransform>().DOAnchorPosX(-200, 1.0f).SetEase(Ease.OutBack);
            QuitButton.GetComponent<RectTransform>().DOAnchorPosX(-200, 1.25f).SetEase(Ease.OutBack);
            VerificationButton_1.GetComponent<RectTransform>().DOAnchorPosX(-200, 1.5f).SetEase(Ease.OutBack);
            creditCanvasGroup.DOFade(0, 0.5f);
            PaymentRecoveryButton.GetComponent<RectTransform>().DOAnchorPosX(200, 1.5f).SetEase(Ease.OutBack);
            CreditButton.GetComponent<RectTransform>().DOAnchorPosX(200, 1.5f).SetEase(Ease.OutBack).SetId("disableItems").OnComplete(() => OptionMenu.SetActive(false));
            ZenmodeButton.GetComponent<RectTransform>().DOAnchorPosX(0, 1.5f).SetEase(Ease.OutBack);

        }
        else if (menuState == MenuState.Pause)
        {
            // In the Pause state a click calls GamePause, reopens OptionMenu and re-enables the
            // in-level buttons, then moves to Resume so the next click reverses it.
            LevelManager.access.GamePause();
            DOTween.Kill("disableItems");
            OptionMenu.SetActive(true);

            menuState = MenuState.Resume;

            MusicButton.interactable = true;
            SFXButton.interactable = true;
            RestartButton.interactable = true;
            VerificationButton_2.interactable = true;
            LineTransitToResume();

            HighestScoreText.GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f).SetEase(Ease.OutBack);
            MusicButton.GetComponent<RectTransform>().DOAnchorPosX(25, 0.5f).SetEase(Ease.OutBack);
            SFXButton.GetComponent<RectTransform>().DOAnchorPosX(25, 0.75f).SetEase(Ease.OutBack);
            RestartButton.GetComponent<RectTransform>().DOAnchorPosX(25, 1.0f).SetEase(Ease.OutBack);
            VerificationButton_2.GetComponent<RectTransform>().DOAnchorPosX(25, 1.25f).SetEase(Ease.OutBack);

        }
        else if (menuState == MenuState.Resume)
        {
            // Calls GameResume and returns to Pause. Buttons are made non-interactable before they
            // slide out, and the RestartButton tween hides OptionMenu when it finishes at 1.0 s.
            LevelManager.access.GameResume();

            menuState = MenuState.Pause;

            MusicButton.interactable = false;
            SFXButton.interactable = false;
            RestartButton.interactable = false;
            VerificationButton_2.interactable = false;
            LineTransitToPause();

            HighestScoreText.GetComponent<RectTransform>().DOAnchorPosY(200, 0.5f).SetEase(Ease.OutBack);
            MusicButton.GetComponent<RectTransform>().DOAnchorPosX(-200, 0.5f).SetEase(Ease.OutBack);
            SFXButton.GetComponent<RectTransform>().DOAnchorPosX(-200, 0.75f).SetEase(Ease.OutBack);
            RestartButton.GetComponent<RectTransform>().DOAnchorPosX(-200, 1.0f).SetEase(Ease.OutBack).SetId("disableItems").OnComplete(() => OptionMenu.SetActive(false));
            VerificationButton_2.GetComponent<RectTransform>().DOAnchorPosX(-200, 1.25f).SetEase(Ease.OutBack);
        }
    }

    public void OnStartButtonClick()
    {
        // Any map other than Earth needs the "p1" flag from EncryptionManager; without it the
        // purchase window opens and the level does not start.
        if(LevelManager.access.MapName != "Earth")
        {
            if (!EncryptionManager.access.GetPInfo("p1"))
            {
                // Kills a pending fade-out from PurchaseWindowClose, whose OnComplete would
                // otherwise deactivate the window that is being reopened.
                DOTween.Kill("disablePurchaseWindow");
                purchaseWindowCanvasGroup.gameObject.SetActive(true);
                purchaseWindowCanvasGroup.DOFade(1, 0.5f);
                return;
            }
        }

        // From here on, OnMenuButtonClick uses only the Pause and Resume branches.
        EventDispatcher.access.sendMessage("LevelStart");
        menuState = MenuState.Pause;
        LineTransitToPause();

        // Pre-level controls are disabled at once so they cannot be clicked during their exit
        // slides of up to 1.5 s.
        StartButton.interactable = false;
        CDButton.interactable = false;
        ZenmodeButton.interactable = false;
        SwitchSceneButton.interactable = false;

        CurrentScoreText.GetComponent<RectTransform>().DOAnchorPosX(-50, 0.5f).SetEase(Ease.OutBack);

        // The tutorial plays only outside Zen mode and while PassedTutorial is 0. GetInt returns 0
        // for a key never set, and OnResetTutorialButtonClick writes 0.
        if (!LevelManager.access.Zenmode && PlayerPrefs.GetInt("PassedTutorial") == 0)
        {
            TutorialText.SetActive(true);
            TutorialText.GetComponent<TutorialTextBehavior>().PlayTutorial();
        }

        StartButton.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        HighestScoreText.GetComponent<RectTransform>().DOAnchorPosY(200, 0.5f).SetEase(Ease.OutBack);
        MusicButton.GetComponent<RectTransform>().DOAnchorPosX(-200, 0.5f).SetEase(Ease.OutBack);
        SFXButton.GetComponent<RectTransform>().DOAnchorPosX(-200, 0.75f).SetEase(Ease.OutBack);
        ResetTutorialButton.GetComponent<RectTransform>().DOAnchorPosX(-200, 1.0f).SetEase(Ease.OutBack);
        QuitButton.GetComponent<RectTransform>().DOAnchorPosX(-200, 1.25f).SetEase(Ease.OutBack);
        VerificationButton_1.GetComponent<RectTransform>().DOAnchorPosX(-200, 1.5f).SetEase(Ease.OutBack);
        creditCanvasGroup.DOFade(0, 0.5f);
        // Credits are scaled to zero as well as faded, matching how UIReturn closes them.
        creditCanvasGroup.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
        PaymentRecoveryButton.GetComponent<RectTransform>().DOAnchorPosX(200, 1.5f).SetEase(Ease.OutBack);
        // Several tweens share the disableItems id, so a later DOTween.Kill("disableItems") in
        // OnMenuButtonClick cancels all their pending deactivation callbacks together.
        CreditButton.GetComponent<RectTransform>().DOAnchorPosX(200, 1.5f).SetEase(Ease.OutBack).SetId("disableItems").OnComplete(()=> OptionMenu.SetActive(false));
        ZenmodeButton.GetComponent<RectTransform>().DOAnchorPosX(300, 1.5f).SetEase(Ease.OutBack).SetId("disableItems").OnComplete(()=> ZenmodeButton.gameObject.SetActive(false));
        CDButton.GetComponent<RectTransform>().DOAnchorPosX(-300, 1.5f).SetEase(Ease.OutBack).SetId("disableItems").OnComplete(() => CDButton.gameObject.SetActive(false));
        SwitchSceneButton.GetComponent<RectTransform>().DOAnchorPosX(200, 1.5f).SetEase(Ease.OutBack).SetId("disableItems").OnComplete(() => SwitchSceneButton.gameObject.SetActive(false));
    }
    public void OnMusicButtonClick()
    {
        MusicManager.access.PlaySoundEffect("button3", Vector3.zero, 0.6f, 1.0f, 0.0f);
        MusicManager.access.OnOffBGMusic();
        // UpdateButtonState is called after the toggle so the button reflects the new music
        // setting.
        MusicButton.GetComponent<MusicButtonBehavior>().UpdateButtonState();
    }
    public void OnSFXButtonClick()
    {
        MusicManager.access.PlaySoundEffect("button3", Vector3.zero, 0.6f, 1.0f, 0.0f);
        MusicManager.access.OnOffSFX();
        SFXButton.GetComponent<SFXButtonBehavior>().UpdateButtonState();
    }
    public void OnCreditButtonClick()
    {
        MusicManager.access.PlaySoundEffect("button3", Vector3.zero, 0.6f, 1.0f, 0.0f);
        creditCanvasGroup.DOFade(1, 0.5f);
        creditCanvasGroup.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        // The device ID appears only if credits stay open for 15 s. HideDeviceID cancels this
        // pending Invoke when UIReturn closes the credits.
        Invoke("ShowDeviceID", 15.0f);
        CreditCanvasOut = true;
    }
    public void OnPaymentRecoveryButtonClick()
    {
        PaymentRecoveryButton.GetComponent<PaymentRecoverButtonBehavior>().PaymentRecover();
    }
    public void OnZenmodeButtonClick()
    {
        MusicManager.access.PlaySoundEffect("button3", Vector3.zero, 0.6f, 1.0f, 0.0f);

        // Zen mode toggles only when "p1" is set; otherwise the same purchase-window path as
        // OnStartButtonClick runs.
        if (EncryptionManager.access.GetPInfo("p1"))
        {
            LevelManager.access.Zenmode = !LevelManager.access.Zenmode;
            ZenmodeButton.GetComponent<ZenmodeButtonBehavior>().UpdateButtonState();
        }
        else
        {
            DOTween.Kill("disablePurchaseWindow");
            purchaseWindowCanvasGroup.gameObject.SetActive(true);
            purchaseWindowCanvasGroup.DOFade(1, 0.5f);
        }
    }
    public void OnResetTutorialButtonClick()
    {
        MusicManager.access.PlaySoundEffect("button3", Vector3.zero, 0.6f, 1.0f, 0.0f);
        // Makes the tutorial play again at the next level start outside Zen mode.
        PlayerPrefs.SetInt("PassedTutorial", 0);
    }
    public void OnRestartButtonClick()
    {
        MusicManager.access.PlaySoundEffect("button3", Vector3.zero, 0.6f, 1.0f, 0.0f);

        // Saves the score only if Day beats the stored value and Zen mode is off. GetFloat returns
        // 0 for a missing key, so any positive Day is stored the first time. For example, Day 12
        // against a stored 9.5 writes 12.
        if (SeasonManager.access.Day > PlayerPrefs.GetFloat("highscore") && !LevelManager.access.Zenmode)
        {
            PlayerPrefs.SetFloat("highscore", SeasonManager.access.Day);
        }

        // Reloads the current scene by build index to restart.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void OnQuitButtonClick()
    {
        MusicManager.access.PlaySoundEffect("button3", Vector3.zero, 0.6f, 1.0f, 0.0f);
        // Application.Quit has no effect when running in the Unity editor.
        Application.Quit();
    }

    public void OnVerificationButtonClick()
    {
        MusicManager.access.PlaySoundEffect("button3", Vector3.zero, 0.6f, 1.0f, 0.0f);

        // Chooses the notice by user type: VISITOR gets the visitor prompt tagged "Vistor", and
        // every other type gets a plain notice with an empty tag.
        AAUserType aa_type = AAManager.access.GetAAUserType();
        if (aa_type == AAUserType.VISITOR)
        {
            string text = "您是否要进行实名认证以获得完整游戏体验？";
            aa_panel_manager.ShowVisitorNotice(text, "Vistor");
        }
        else
        {
            string text = "您已完成认证。";
            aa_panel_manager.ShowNotice(text, string.Empty);
        }
        
    }

    public void OnCDButtonClick()
    {
        MusicManager.access.PlaySoundEffect("button4", Vector3.zero, 0.6f, 1.0f, 0.0f);
        MusicManager.access.SwitchAlbum();
        CDButton.GetComponent<CDButtonBehavior>().UpdateCDName();
    }

    public void OnSwitchSceneButtonClick()
    {
        MusicManager.access.PlaySoundEffect("button3", Vector3.zero, 0.6f, 1.0f, 0.0f);
        // Toggles between the Earth and MBE scenes; in any other scene the click only plays its
        // sound.
        if (SceneManager.GetActiveScene().name == "Earth")
        {
            SceneManager.LoadScene("MBE");
        }
        else if (SceneManager.GetActiveScene().name == "MBE")
        {
            SceneManager.LoadScene("Earth");
        }

    }

    /// <summary>
    /// Moves the three menu line images into the layout used while menuState is Pause, over 0.5 s.
    /// It kills the button's running tweens first so the elastic rotation from OnMenuButtonClick
    /// does not fight the reset to zero.
    /// </summary>
    private void LineTransitToPause()
    {
        MenuButton.GetComponent<RectTransform>().DOKill();
        MenuButton.GetComponent<RectTransform>().DORotate(Vector3.zero, 0.5f);

        MenuLineImage1.GetComponent<RectTransform>().DORotate(Vector3.forward * -90.0f, 0.5f);

        MenuLineImage2.DOFade(0, 0.5f);

        MenuLineImage3.GetComponent<RectTransform>().DORotate(Vector3.forward * -90.0f, 0.5f);
        MenuLineImage3.GetComponent<RectTransform>().DOAnchorPos(new Vector2(30.0f, -53.0f), 0.5f);
    }

    private void LineTransitToResume()
    {
        MenuButton.GetComponent<RectTransform>().DOKill();
        MenuButton.GetComponent<RectTransform>().DORotate(Vector3.zero, 0.5f);

        MenuLineImage1.GetComponent<RectTransform>().DORotate(Vector3.forward * -30.0f, 0.5f);
        MenuLineImage1.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0.0f, -3.0f), 0.5f);

        MenuLineImage2.GetComponent<RectTransform>().DORotate(Vector3.forward * 90.0f, 0.5f);
        MenuLineImage2.GetComponent<RectTransform>().DOAnchorPos(new Vector2(2.5f, -51.5f), 0.5f);
        MenuLineImage2.DOFade(1, 0.5f);

        MenuLineImage3.GetComponent<RectTransform>().DORotate(Vector3.forward * 30.0f, 0.5f);
        MenuLineImage3.GetComponent<RectTransform>().DOAnchorPos(new Vector2(43.0f, -25.0f), 0.5f);
    }

    /// <summary>
    /// Acts only in the Dropped state; in every other state the event is ignored. It closes the
    /// credits if they are open, and otherwise folds the menu exactly as a menu button click would,
    /// sound included.
    /// </summary>
    void UIReturn(params object[] arg)
    {
        if (menuState == MenuState.Dropped)
        {
            if (CreditCanvasOut)
            {
                CreditCanvasOut = false;
                HideDeviceID();
                creditCanvasGroup.DOFade(0, 0.5f);
                creditCanvasGroup.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
            }
            else
            {
                OnMenuButtonClick();
            }
        }
    }

    void PurchaseWindowClose(params object[] arg)
    {
        // The id lets the code that reopens the window kill this fade. OnComplete deactivates the
        // window after 0.5 s.
        purchaseWindowCanvasGroup.DOFade(0, 0.5f).SetId("disablePurchaseWindow").OnComplete(() => purchaseWindowCanvasGroup.gameObject.SetActive(false));
    }

    void ShowDeviceID()
    {
        DeviceIDText.SetActive(true);
    }

    void HideDeviceID()
    {
        // Cancels a still-pending ShowDeviceID so the text cannot appear after the credits have
        // closed.
        CancelInvoke("ShowDeviceID");
        DeviceIDText.SetActive(false);
    }

    public void GameOver(params object[] arg)
    {
        // Fades the game-over overlay in over 2 s with a sine ease.
        GameOverCanvasGroup.DOFade(1.0f, 2.0f).SetEase(Ease.InOutSine);
    }
}
