// The host's part: the scenes and prefabs that the Unity editor would hold, built in code from the
// game's own classes with the inspector values a scene would give them. No game behaviour lives here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    const float PlanetR = 50;
    public const string PayServer = "http://127.0.0.1:8001", OrderServerIP = "127.0.0.1";
    public static AudioSource BGM;
    static bool registered;

    public static void Register()
    {
        if (registered)
            return;
        registered = true;
        LayerMask.names[8] = "Blacky";
        SceneManager.AddScene("Splash", Splash);
        SceneManager.AddScene("Earth", () => Level("Earth"));
        SceneManager.AddScene("MBE", () => Level("MBE"));
        SceneManager.AddScene("WeChatPay", WeChatPay);
        foreach (string map in new[] { "Earth", "MBE" })
        {
            Resources.AddPrefab("Object/Trail/" + map + "BeanTrail", () => Obj("BeanTrail", null, typeof(TrailRenderer)));
            Resources.AddPrefab("Object/Blacky/" + map + "/WanderBlacky", () => Blacky(map, "WanderBlacky", typeof(BlackyBehavior)));
            Resources.AddPrefab("Object/Blacky/" + map + "/ChaseBlacky",
                                () => Blacky(map, "ChaseBlacky", map == "MBE" ? typeof(MBEChaseBlackyBehavior) : typeof(ChaseBlackyBehavior)));
            Resources.AddPrefab("Object/Pinky/" + map + "Pinky", Pinky);
            Resources.AddPrefab("Effects/PrefebEffects/" + map + "PlayerExplode", () => Obj(map + "PlayerExplode", null, typeof(SpriteRenderer)));
            Resources.AddPrefab("Effects/PrefebEffects/" + map + "PinkyExplode", () => Obj(map + "PinkyExplode", null, typeof(SpriteRenderer)));
        }
        Resources.AddPrefab("Effects/PrefebEffects/RingExpand", () => Obj("RingExpand", null, typeof(SpriteRenderer), typeof(RingExpandEffect)));
        foreach (string effect in new[] { "BlackyExplode", "WhityExplode", "BeanBurst", "WaterParticle" })
            Resources.AddPrefab("Effects/PrefebEffects/" + effect, () => Obj(effect, null, typeof(SpriteRenderer)));
    }

    static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    static T Add<T>(string name, Transform parent, params Type[] more) where T : Component
    {
        var types = new List<Type>(more) { typeof(T) };
        return Obj(name, parent, types.ToArray()).GetComponent<T>();
    }

    static GameObject UI(string name, Transform parent, float x, params Type[] components)
    {
        var types = new List<Type>(components) { typeof(RectTransform) };
        GameObject go = Obj(name, parent, types.ToArray());
        ((RectTransform)go.transform).anchoredPosition = new Vector2(x, 0);
        return go;
    }

    static Vector3 At(float angle, float r) => new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad) * r, Mathf.Cos(angle * Mathf.Deg2Rad) * r);

    static void Splash()
    {
        GameObject canvas = UI("Canvas", null, 0);
        var splash = canvas.AddComponent<SplashManager>();
        splash.splashImgList = new List<Image>();
        for (int i = 1; i <= 3; i++)
        {
            splash.splashImgList.Add(UI("SplashImage" + i, canvas.transform, 0, typeof(Image)).GetComponent<Image>());
            splash.splashImgList[i - 1].color = Color.clear;
        }
    }

    static void WeChatPay()
    {
        new GameObject("WeChatComponent", typeof(WeChatComponent));
        GameObject canvas = UI("WeChatPayTest", null, 0);
        UI("PayBtn", canvas.transform, 0, typeof(Image), typeof(Button));
        GameObject result = UI("PayResult", canvas.transform, 0);
        UI("clientText", result.transform, 0, typeof(Text));
        UI("serverText", result.transform, 0, typeof(Text));
        result.SetActive(false);
        canvas.AddComponent<WeChatPayTest>().serverIP = OrderServerIP;
    }

    static void Level(string map)
    {
        bool mbe = map == "MBE";

        // LevelManagers
        GameObject managers = new GameObject("LevelManagers", typeof(LevelManager), typeof(EventDispatcher), typeof(SeasonManager),
            typeof(TimeManager), typeof(SystemManager), typeof(EffectManager), typeof(ColorManager), typeof(BlackyManager),
            typeof(ItemManager), typeof(EncryptionManager), typeof(AAManager), typeof(AATimeManager), typeof(GameobjectPooler),
            typeof(MusicManager), typeof(TestCode));
        var colors = managers.GetComponent<ColorManager>();
        colors.WhityColor = new Color(1, 1, 1);
        colors.PinkyColor = new Color(1, 0.55f, 0.75f);
        colors.BlackyColor = new Color(0.12f, 0.1f, 0.16f);
        colors.BlueyColor = new Color(0.35f, 0.65f, 1, 0.6f);
        var music = managers.GetComponent<MusicManager>();
        music.BGMAudioSource = BGM = Add<AudioSource>("BGM", managers.transform);
        music.BeanAudioSource = Add<AudioSource>("BeanAudio", managers.transform);
        music.AlbumSelections = new List<string> { "Earth", "Orbit", "MBE" };
        music.AlbumIndex = mbe ? 2 : 0;
        var aa = Add<AAPanelManager>("AAPanelManager", managers.transform);
        aa.Panel = UI("AAPanel", aa.transform, 0, typeof(Image));
        aa.NoticeText = UI("NoticeText", aa.Panel.transform, 0, typeof(Text)).GetComponent<Text>();
        aa.CloseButton = UI("CloseButton", aa.Panel.transform, 0, typeof(Image), typeof(Button)).GetComponent<Button>();
        aa.IDEntry = UI("IDEntry", aa.Panel.transform, 0);
        aa.IDInputField = UI("IDInputField", aa.IDEntry.transform, 0, typeof(Image), typeof(InputField)).GetComponent<InputField>();
        aa.ConfirmButton = UI("ConfirmButton", aa.IDEntry.transform, 0, typeof(Image), typeof(Button)).GetComponent<Button>();
        aa.Panel.SetActive(false);

        // 星球、植物
        GameObject planet = new GameObject("Planet", typeof(SpriteRenderer), typeof(PlanetManager), typeof(WaterManager));
        var plants = new GameObject("PlantManager").AddComponent<PlantManager>();
        plants.plantNames = mbe ? new List<string> { "Coral", "Shell" } : new List<string> { "Tree", "Flower" };
        plants.AngleInterval = 15;
        plants.WaterAngles = new List<Vector2> { new Vector2(100, 130), new Vector2(250, 280) };
        GameObject plant = Obj("Plant", null, typeof(SpriteRenderer), mbe ? typeof(MBEPlantBehavior) : typeof(PlantBehavior));
        Engine.MakePrefab(plant);
        plants.plant = plant.transform;
        foreach (float angle in new[] { 5f, 55f, 160f })
        {
            var surface = (SurfacePlantBehavior)Obj("SurfacePlant", null, typeof(SpriteRenderer),
                mbe ? typeof(MBESurfacePlantBehavior) : typeof(SurfacePlantBehavior)).GetComponent<SurfacePlantBehavior>();
            surface.PlantName = "";
            surface.SurfacePlantNames = new List<string> { mbe ? "Moss" : "Grass" };
            surface.transform.position = At(angle, PlanetR);
            surface.transform.localScale = Vector3.one * 0.18f;
        }

        // 玩家
        GameObject player = Obj("Player", null);
        player.transform.position = At(0, PlanetR);
        GameObject circle = Obj("EnergyCircle", player.transform);
        circle.transform.localScale = Vector3.one * 3;
        Add<SpriteRenderer>("EnergyHalo", circle.transform).color = new Color(1, 1, 1, 0.3f);
        Add<SpriteRenderer>("EnergyRing", circle.transform).color = new Color(1, 1, 1, 0.8f);
        Add<SpriteRenderer>("SolidCircle", player.transform);
        player.AddComponent<PlayerManager>();

        // 玩家前方的豆子
        Bean<StaticBeanBehavior>("StaticBean", 12, 51);
        var orbit = Bean<OrbitBeanBehavior>("OrbitBean", 18, 52);
        orbit.originPos = orbit.transform.position;
        orbit.r = 1;
        orbit.eclipse = 1;
        orbit.orbitSpeed = 2;
        var sin = Bean<SinBeanBehavior>("SinBean", 24, 52);
        sin.spawnR = 52;
        sin.startAngle = 24;
        sin.sinT = 4;
        var spin = Bean<SpinBeanBehavior>("SpinBean", 30, 53);
        spin.originPos = At(30, 52);
        spin.spinSpeed = 90;
        var jumping = Bean<JumpingBeanBehavior>("JumpingBean", 36, PlanetR);
        jumping.currentW = 36 * Mathf.Deg2Rad;
        jumping.spawnR = PlanetR;
        jumping.Vi = 0.05f;
        Bean<RandomMoveBeanBehavior>("RandomMoveBean", 42, 56);
        for (int i = 0; i < 4; i++)
        {
            GameObject whity = Obj("Whity", null, typeof(SpriteRenderer), mbe ? typeof(PlaneWhityBehavior) : typeof(WhityBehavior));
            whity.transform.position = At(60 + 3 * i, i < 3 ? 51 : 56);
            whity.transform.localScale = Vector3.one * 0.5f;
            whity.GetComponent<WhityBehavior>().spawnW = (60 + 3 * i) * Mathf.Deg2Rad;
        }
        UnityEngine.Object.Instantiate(Resources.Load("Object/Pinky/" + map + "Pinky"), At(90, 53), Quaternion.identity);
        UnityEngine.Object.Instantiate(Resources.Load("Object/Blacky/" + map + "/WanderBlacky"), At(120, 54), Quaternion.identity);
        if (mbe)
        {
            var shot = Obj("BlackyShot", null, typeof(SpriteRenderer), typeof(MBEBlackyShootingBehavior)).GetComponent<MBEBlackyShootingBehavior>();
            shot.GetComponent<SpriteRenderer>().color = colors.BlackyColor;
            shot.transform.position = At(200, 58);
            shot.targetPos = At(205, PlanetR - 1);
            shot.targetTime = 2;
        }

        Canvas(aa);
    }

    static T Bean<T>(string name, float angle, float r) where T : BeanBehavior
    {
        GameObject bean = Obj(name, null, typeof(T));
        bean.transform.position = At(angle, r);
        bean.transform.localScale = Vector3.one * 0.5f;
        Add<SpriteRenderer>("SolidCircle", bean.transform);
        Add<SpriteRenderer>("Halo", bean.transform).color = new Color(1, 1, 1, 0.4f);
        return bean.GetComponent<T>();
    }

    static GameObject Blacky(string map, string name, Type behaviour)
    {
        GameObject blacky = Obj(name, null, typeof(SpriteRenderer), typeof(CircleCollider2D), behaviour);
        blacky.layer = LayerMask.NameToLayer("Blacky");
        blacky.GetComponent<SpriteRenderer>().color = new Color(0.12f, 0.1f, 0.16f);
        Add<TrailRenderer>("Tail", blacky.transform);
        if (map == "MBE")
            Add<TrailRenderer>("TailShadow", blacky.transform);
        return blacky;
    }

    static GameObject Pinky()
    {
        GameObject pinky = Obj("Pinky", null, typeof(SpriteRenderer), typeof(PinkyManager));
        var manager = pinky.GetComponent<PinkyManager>();
        manager.halo1 = Add<SpriteRenderer>("Halo1", pinky.transform);
        manager.halo2 = Add<SpriteRenderer>("Halo2", pinky.transform);
        manager.halo3 = Add<SpriteRenderer>("Halo3", pinky.transform);
        return pinky;
    }

    // 画布：UIMenuManager 的每个字段指向同名物体，按钮的 onClick 接到它的处理函数
    static void Canvas(AAPanelManager aa)
    {
        GameObject canvas = UI("Canvas", null, 0);
        Transform c = canvas.transform;
        var ui = canvas.AddComponent<UIMenuManager>();
        ui.aa_panel_manager = aa;

        ui.StartSplashImage = UI("StartSplashImage", c, 0, typeof(Image)).GetComponent<Image>();
        UI("TouchPad", c, 0, typeof(Image), typeof(TouchPadBehavior)).GetComponent<Image>().color = Color.clear;
        ui.HighestScoreText = UI("HighestScoreText", c, 0, typeof(Text), typeof(HighestScoreTextBehavior)).GetComponent<Text>();
        ui.CurrentScoreText = UI("CurrentScoreText", c, 200, typeof(Text), typeof(CurrentScoreTextBehavior)).GetComponent<Text>();
        UI("NextSceneNameText", c, 0, typeof(Text), typeof(NextSceneNameBehavior));

        ui.MenuButton = Button("MenuButton", c, 0, typeof(MenuButtonBehavior));
        ui.MenuLineImage1 = UI("MenuLineImage1", ui.MenuButton.transform, 0, typeof(Image)).GetComponent<Image>();
        ui.MenuLineImage2 = UI("MenuLineImage2", ui.MenuButton.transform, 0, typeof(Image)).GetComponent<Image>();
        ui.MenuLineImage3 = UI("MenuLineImage3", ui.MenuButton.transform, 0, typeof(Image)).GetComponent<Image>();

        ui.OptionMenu = UI("OptionMenu", c, 0);
        Transform o = ui.OptionMenu.transform;
        ui.MusicButton = Button("MusicButton", o, -200, typeof(MusicButtonBehavior));
        ui.MusicButton.GetComponent<MusicButtonBehavior>().MusicButtonText =
            UI("MusicButtonText", ui.MusicButton.transform, 0, typeof(Text)).GetComponent<Text>();
        ui.SFXButton = Button("SFXButton", o, -200, typeof(SFXButtonBehavior));
        ui.SFXButtonText = ui.SFXButton.GetComponent<SFXButtonBehavior>().SFXButtonText =
            UI("SFXButtonText", ui.SFXButton.transform, 0, typeof(Text)).GetComponent<Text>();
        ui.ResetTutorialButton = Button("ResetTutorialButton", o, -200);
        ui.RestartButton = Button("RestartButton", o, -200);
        ui.QuitButton = Button("QuitButton", o, -200);
        ui.VerificationButton_1 = Button("VerificationButton_1", o, -200);
        ui.VerificationButton_2 = Button("VerificationButton_2", o, -200);
        ui.RestartButton.interactable = ui.VerificationButton_2.interactable = false;
        ui.CreditButton = Button("CreditButton", o, 200);
        ui.PaymentRecoveryButton = Button("PaymentRecoveryButton", o, 200, typeof(PaymentRecoverButtonBehavior));
        ui.PaymentRecoveryButton.GetComponent<PaymentRecoverButtonBehavior>().ServerAddress = PayServer;
        UI("RecoverText", ui.PaymentRecoveryButton.transform, 0, typeof(Text)).GetComponent<Text>().text = "恢复购买";
        ui.OptionMenu.SetActive(false);

        ui.CDButton = Button("CDButton", c, 0, typeof(CDButtonBehavior));
        var cd = ui.CDButton.GetComponent<CDButtonBehavior>();
        cd.CDImageTrans = UI("CDImage", ui.CDButton.transform, 0, typeof(Image)).transform;
        cd.CDNameText = UI("CDNameText", ui.CDButton.transform, 0, typeof(Text)).GetComponent<Text>();
        ui.ZenmodeButton = Button("ZenmodeButton", c, 0, typeof(ZenmodeButtonBehavior));
        ui.ZenmodeButton.GetComponent<ZenmodeButtonBehavior>().ZenmodeButtonText =
            UI("ZenmodeButtonText", ui.ZenmodeButton.transform, 0, typeof(Text)).GetComponent<Text>();
        ui.StartButton = Button("StartButton", c, 0, typeof(CanvasGroup), typeof(StartButtonBehavior));
        ui.StartButton.GetComponent<StartButtonBehavior>().StartButtonImage = ui.StartButton.GetComponent<Image>();
        UI("Lock", ui.StartButton.transform, 0, typeof(Image));
        ui.SwitchSceneButton = Button("SwitchSceneButton", c, 0, typeof(SwitchSceneButtonBehavior));
        ui.SwitchSceneButton.GetComponent<SwitchSceneButtonBehavior>().SwitchArrowRect =
            (RectTransform)UI("SwitchArrow", ui.SwitchSceneButton.transform, 0, typeof(Image)).transform;

        ui.TutorialText = UI("TutorialText", c, 0, typeof(Text), typeof(TutorialTextBehavior));
        ui.TutorialText.SetActive(false);
        ui.DeviceIDText = UI("DeviceIDText", c, 0, typeof(Text), typeof(TestDeviceIDText));
        ui.DeviceIDText.SetActive(false);
        ui.creditCanvasGroup = UI("CreditCanvas", c, 0, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        ui.creditCanvasGroup.alpha = 0;
        ui.creditCanvasGroup.transform.localScale = Vector3.zero;
        ui.purchaseWindowCanvasGroup = UI("PurchaseWindow", c, 0, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        ui.purchaseWindowCanvasGroup.alpha = 0;
        UI("PurchaseTouchPad", ui.purchaseWindowCanvasGroup.transform, 0, typeof(Image), typeof(PurchaseTouchPadBehavior));
        ui.purchaseWindowCanvasGroup.gameObject.SetActive(false);
        ui.GameOverCanvasGroup = UI("GameOverCanvas", c, 0, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        ui.GameOverCanvasGroup.alpha = 0;
        UI("GameOverScoreText", ui.GameOverCanvasGroup.transform, 0, typeof(Text), typeof(GameOverScoreText));

        ui.MenuButton.onClick.AddListener(ui.OnMenuButtonClick);
        ui.MusicButton.onClick.AddListener(ui.OnMusicButtonClick);
        ui.SFXButton.onClick.AddListener(ui.OnSFXButtonClick);
        ui.ResetTutorialButton.onClick.AddListener(ui.OnResetTutorialButtonClick);
        ui.RestartButton.onClick.AddListener(ui.OnRestartButtonClick);
        ui.QuitButton.onClick.AddListener(ui.OnQuitButtonClick);
        ui.VerificationButton_1.onClick.AddListener(ui.OnVerificationButtonClick);
        ui.VerificationButton_2.onClick.AddListener(ui.OnVerificationButtonClick);
        ui.CreditButton.onClick.AddListener(ui.OnCreditButtonClick);
        ui.PaymentRecoveryButton.onClick.AddListener(ui.OnPaymentRecoveryButtonClick);
        ui.CDButton.onClick.AddListener(ui.OnCDButtonClick);
        ui.ZenmodeButton.onClick.AddListener(ui.OnZenmodeButtonClick);
        ui.StartButton.onClick.AddListener(ui.OnStartButtonClick);
        ui.SwitchSceneButton.onClick.AddListener(ui.OnSwitchSceneButtonClick);
    }

    static Button Button(string name, Transform parent, float x, params Type[] more)
    {
        var types = new List<Type>(more) { typeof(Image), typeof(Button) };
        return UI(name, parent, x, types.ToArray()).GetComponent<Button>();
    }
}
