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
        foreach (string sound in new[] { "click", "start", "car_turn", "eat_coins", "car-collision", "run", "bgmusic", "police" })
        {
            // Each sound is a blank clip that carries only its name, with no audio data.
            Resources.Add("Sound/" + sound, new AudioClip { name = sound });
        }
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
        Label(Dialog<Loading>(root, "Loading").transform, "Num", "0");
    }

    static void Options(Transform root)
    {
        OptionDlg option = Dialog<OptionDlg>(root, "OptionDlg", false, "backBtn");
        Label(option.transform, "content");
        foreach (string name in new[] { "sound", "music+", "music-", "volume+", "volume-", "steering", "sensor+", "sensor-" })
        {
            Button(option.transform, name, option.gameObject, "OnOption");
        }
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
        Transform select = Dialog<SelectCarDlg>(root, "SelectCarDlg", false, "prev", "next", "buy", "upgrade", "start", "back").transform;
        Label(Obj(select, "Title").transform, "coinNum", "0");
        foreach (string name in new[] { "moto", "ranks", "price" })
        {
            Label(select, name);
        }
        Dialog<HelpDlg>(root, "HelpDlg", false, "backBtn", "rate");
        Label(Dialog<RankDlg>(root, "RankDlg", false, "backBtn").transform, "list");
        Options(root);
        AchievementDlg achievement = Dialog<AchievementDlg>(root, "AchievementDlg", false, "backBtn");
        for (int i = 0; i < LocalDB.ACHIEVEMENT_NUM; i++)
        {
            if (Global.ACHIEVEMENT_NAME[i] != null)
            {
                Button(Label(achievement.transform, i.ToString()).transform.parent, i.ToString(), achievement.gameObject, "OnAchievement");
            }
        }
        Dialogs(root);
        Label(Dialog<NotEnoughGoldDlg>(root, "NotEnoughGoldDlg", false, "confirmBtn", "cancelBtn").transform, "shortGold");
        Label(Dialog<MessageDlg>(root, "MessageDlg", false, "confirmBtn").transform, "content");
        Label(Dialog<ReinforceDlg>(root, "ReinforceDlg", false, "confirmBtn", "cancelBtn").transform, "content");
        Label(Dialog<ExitDlg>(root, "ExitDlg", false, "confirmBtn", "cancelBtn").transform, "content", "Quit SOD?");
        Label(Dialog<RateDlg>(root, "RateDlg", false, "confirmBtn", "cancelBtn").transform, "content", "Rate SOD in the store?");
    }
}
