// Stand-in for SOD's Unity scene "Game": the camera, the HUD and the race screens, with the motos' prefabs.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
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
        RaceObjects(game);

        Label(Obj(null, "Score").transform, "Number", "0");
        Transform root = UIRoot();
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
        Label(Dialog<BasePopupUI>(root, "TouchToGo").transform, "content", "Touch to go");
        Dialog<PauseDlg>(root, "PauseDlg", false, "resumeBtn", "restartBtn", "menuBtn", "optionBtn");
        Options(root);
        Transform over = Dialog<GameOverDlg>(root, "GameOverDlg", false, "restartBtn", "menuBtn").transform;
        foreach (string name in new[] { "score", "distance", "coins", "best" })
        {
            Label(over, name);
        }
    }

    static GameObject Moto(string name)
    {
        GameObject moto = new GameObject(name);
        moto.AddComponent<BoxCollider>().size = new Vector3(1, 2, 2);
        Animation animation = moto.AddComponent<Animation>();
        foreach (string clip in new[] { Global.MOTO_ANIMATIONS_RUNNING, Global.MOTO_ANIMATIONS_DEATH, Global.MOTO_ANIMATIONS_ATTACKING,
            Global.MOTO_ANIMATIONS_READYTOATTACKING, Global.MOTO_ANIMATIONS_RIDE_ON, Global.MOTO_ANIMATIONS_READY_TO_GO })
        {
            // Each clip here is blank and half a second long, and stands in for the moto's real
            // animation of that name.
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
