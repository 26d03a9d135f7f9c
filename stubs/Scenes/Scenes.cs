// Stand-in for SOD's Unity scenes (Menu, Game) and prefabs: just the objects, components, names and tags
// the scripts find, as blank placeholders. Register() hands the scenes to the engine stand-in.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Game"] = Race;
    }

    static GameObject Obj(Transform parent, string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(Transform parent, string name, float x = 0, float y = 0) where T : Component, new()
    {
        return Obj(parent, name, x, y).AddComponent<T>();
    }

    static UILabel Label(Transform parent, string name, string text = "")
    {
        UILabel label = Add<UILabel>(parent, name);
        label.text = text;
        return label;
    }

    // a button: a collider taking taps, and NGUI's message to the screen's script
    static GameObject Button(Transform parent, string name, GameObject target, string function = "OnClick", UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick)
    {
        GameObject go = parent.Find(name) == null ? Obj(parent, name) : parent.Find(name).gameObject;
        if (go.GetComponent<BoxCollider>() == null)
        {
            go.AddComponent<BoxCollider>();
        }
        UIButtonMessage message = go.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
        message.trigger = trigger;
        return go;
    }

    static T Dialog<T>(Transform root, string name, bool shown = false, params string[] buttons) where T : Component, new()
    {
        T screen = Add<T>(root, name);
        foreach (string button in buttons)
        {
            Button(screen.transform, button, screen.gameObject);
        }
        screen.gameObject.SetActive(shown);
        return screen;
    }

    static Transform UIRoot()
    {
        Transform root = new GameObject("UI Root").transform;
        GameObject cam = Obj(root, "Camera");
        cam.tag = "UICamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<UICamera>();
        return root;
    }

    static void Dialogs(Transform root)
    {
        HandDlg hand = Dialog<HandDlg>(root, "HandDlg");
        Obj(hand.transform, "pointerContainer");
        Label(hand.transform, "content");
    }

    static void Menu()
    {
        Transform root = UIRoot();
        MainMenu menu = Add<MainMenu>(root, "MainMenu");
        foreach (string name in new[] { "play", "help", "more", "rank", "option", "achievement", "title", "rate" })
        {
            Button(menu.transform, name, menu.gameObject);
        }
        Label(Obj(menu.transform.Find("achievement"), "sign").transform, "Number", "0");
        Label(Obj(Dialog<SelectCarDlg>(root, "SelectCarDlg").transform, "Title").transform, "coinNum", "0");
        Dialog<HelpDlg>(root, "HelpDlg", false, "backBtn", "rate");
        Dialogs(root);
        Label(Dialog<NotEnoughGoldDlg>(root, "NotEnoughGoldDlg", false, "confirmBtn", "cancelBtn").transform, "shortGold");
        Label(Dialog<MessageDlg>(root, "MessageDlg", false, "confirmBtn").transform, "content");
        Label(Dialog<Loading>(root, "Loading").transform, "Num", "0");
    }

    static void Race()
    {
        for (int i = 0; i < Global.MAIN_MOTO_NUM; i++)
        {
            Resources.Add("Car/Moto" + i, Moto("Moto" + i));
        }

        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 5, -10);
        cam.AddComponent<Camera>();
        Game game = cam.AddComponent<Game>();
        cam.AddComponent<MotionBlurEx>();
        cam.AddComponent<RotateAroundTarget>();
        Add<ParticleEmitter>(Obj(cam.transform, "SpeedLine").transform, "SpeedLine");
        Add<Sight>(cam.transform, "Sight");
        Add<GameScene>(null, "GameScene");
        game.policeCar = Obj(null, "PoliceCar").transform;

        Transform root = UIRoot();
        Label(Obj(root, "Score").transform, "Number", "0");
        GameUI ui = Add<GameUI>(root, "GameUI");
        Transform hud = ui.transform;
        Transform blood = Obj(hud, "BloodEffect").transform;
        Add<UISprite>(blood, "Left");
        Add<UISprite>(blood, "Right");
        blood.gameObject.SetActiveRecursively(false);
        foreach (string name in new[] { "ScoreTxt", "CoinNumTxt", "ScoreTimes", "CombosTimesUnits", "CombosTimesTens" })
        {
            Label(hud, name, "0");
        }
        foreach (string name in new[] { "TimeTxt", "SpeedTxtUnits", "SpeedTxtTens", "SpeedTxtHundred" })
        {
            Label(hud, name);
        }
        GameObject cue = Obj(hud, "AchievementCue", 0, 1000);
        Label(cue.transform, "meter", "0");
        foreach (string name in new[] { "RightAcc", "LeftAcc", "NitrogenSlider", "NitrogenIconSlider" })
        {
            Add<UISlider>(hud, name);
        }
        Obj(hud, "Pointer");
        Button(hud, "leftButton", cam, "OnPressLeft", UIButtonMessage.Trigger.OnPress);
        Button(hud, "leftButton", cam, "OnReleaseLeft", UIButtonMessage.Trigger.OnRelease);
        Button(hud, "rightButton", cam, "OnPressRight", UIButtonMessage.Trigger.OnPress);
        Button(hud, "rightButton", cam, "OnReleaseRight", UIButtonMessage.Trigger.OnRelease);
        Button(hud, "PauseLabel", ui.gameObject);

        CountDownShow countDown = Dialog<CountDownShow>(root, "CountDownShow");
        Obj(countDown.transform, "Hint");
        countDown.nums = new List<GameObject>();
        foreach (string name in new[] { "3", "2", "1", "Go" })
        {
            countDown.nums.Add(Add<UISprite>(countDown.transform, name).gameObject);
        }
        Dialogs(root);
    }

    static GameObject Moto(string name)
    {
        GameObject moto = new GameObject(name);
        moto.AddComponent<BoxCollider>().size = new Vector3(1, 2, 2);
        Animation animation = moto.AddComponent<Animation>();
        foreach (string clip in new[] { Global.MOTO_ANIMATIONS_RUNNING, Global.MOTO_ANIMATIONS_DEATH, Global.MOTO_ANIMATIONS_ATTACKING,
            Global.MOTO_ANIMATIONS_READYTOATTACKING, Global.MOTO_ANIMATIONS_RIDE_ON, Global.MOTO_ANIMATIONS_READY_TO_GO })
        {
            animation.AddClip(new AnimationClip { length = 0.5f, wrapMode = clip == Global.MOTO_ANIMATIONS_RUNNING ? WrapMode.Loop : WrapMode.Once }, clip);
        }
        moto.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("iPhone/SolidTexture")), new Material(Shader.Find("iPhone/AlphaBlend")) };
        Obj(moto.transform, "veh_shadow 2");
        Add<ParticleSystem>(moto.transform, "Gas1");
        Add<ParticleSystem>(moto.transform, "Gas2");
        Obj(moto.transform, "BehindWheel", 0, 0, -1).tag = "BehindWheel";
        Obj(moto.transform, "BeforeWheel", 0, 0, 1).tag = "BeforeWheel";
        Transform props = Obj(moto.transform, "Props", 0, 1).transform;
        props.gameObject.tag = "PropsJunction";
        foreach (string prop in new[] { "Knife", "Bottle", "Stick" })
        {
            Obj(props, prop);
        }
        return moto;
    }
}
