// The start: plays the Unity player's part. Loads the Menu scene, runs frames and takes typed commands.
using System;
using System.Linq;
using UnityEngine;

Scenes.Register();
// The data folder comes from the SOD_DATA environment variable, or "sod-data" when that variable
// is unset.
Engine.Boot(Environment.GetEnvironmentVariable("SOD_DATA") ?? "sod-data");
Engine.LoadScene("Menu");
string line;
// The loop ends when Engine.quit is set or standard input closes and ReadLine returns null; either
// way PlayerPrefs are saved after it.
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    // A split limit of 2 keeps everything after the first space as one argument, so "click UI
    // Root/start" gives "click" and "UI Root/start".
    string[] words = line.Trim().Split(' ', 2);
    string arg = words.Length > 1 ? words[1].Trim() : "";
    // The argument is looked up for every command, but go is only read by click, press, release
    // and look.
    GameObject go = Engine.Find(arg);
    switch (words[0])
    {
        case "frames":
            // A missing or non-numeric count makes int.Parse throw, and nothing here catches it.
            Engine.Frames(int.Parse(arg));
            break;
        case "click":
        case "press":
        case "release":
            // click sends a whole tap, while press and release send one half, with press passing
            // true; an argument that found nothing skips the call.
            bool hit = go != null && (words[0] == "click" ? UICamera.Click(go) : UICamera.Press(go, words[0] == "press"));
            Console.WriteLine(hit ? "> " + line : "> nothing to tap at " + arg);
            Engine.Frame();
            break;
        case "key":
            Input.KeyDown(Enum.Parse<KeyCode>(arg));
            Engine.Frame();
            break;
        case "hold":
        case "let":
            // hold and let change a held key without running a frame, unlike key and touch.
            Input.Hold(Enum.Parse<KeyCode>(arg), words[0] == "hold");
            break;
        case "touch":
            Input.Touch(arg == "on");
            Engine.Frame();
            break;
        case "tilt":
            // Only the x axis is set, and the invariant culture makes "0.5" parse the same under
            // any system locale.
            Input.acceleration = new Vector3(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), 0, 0);
            break;
        case "load":
            Engine.LoadScene(arg);
            break;
        case "show":
            // Each active child of UI Root without a Camera is listed with its labels, with
            // newlines flattened, and the distinct names of its enabled colliders.
            foreach (Transform screen in Engine.Find("UI Root").transform)
            {
                if (screen.gameObject.activeInHierarchy && screen.GetComponent<Camera>() == null)
                {
                    Console.WriteLine("[" + screen.name + "]");
                    foreach (UILabel label in screen.GetComponentsInChildren<UILabel>())
                    {
                        Console.WriteLine("  " + label.name + ": " + label.text.Replace("\n", " "));
                    }
                    Console.WriteLine("  buttons: " + string.Join(" ", screen.GetComponentsInChildren<Collider>().Where(c => c.enabled).Select(c => c.name).Distinct()));
                }
            }
            break;
        case "look":
            UILabel text = go == null ? null : go.GetComponent<UILabel>();
            Console.WriteLine(go == null ? "no " + arg : arg + ": " + (go.activeInHierarchy ? "shown" : "hidden") + " at " + go.transform.position
                + " turned " + go.transform.eulerAngles + (text == null ? "" : " \"" + text.text + "\""));
            break;
        default:
            // An empty line also lands here, since words[0] is then "".
            Console.WriteLine("commands: frames N, click PATH, press PATH, release PATH, key NAME, hold NAME, let NAME, touch on|off, tilt X, load SCENE, show, look PATH");
            break;
    }
}
PlayerPrefs.Save();
