/*
 * Shared helpers for the test classes. They boot the engine on a new temporary data directory with
 * cleared preferences, load scenes with saved progress preset, and feed touches and clicks one
 * frame at a time. They also read back visibility, label text and console output by hierarchy
 * path. Test parallelization is turned off for the whole assembly, because game state is held in
 * statics and the console writer is swapped globally.
 */
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SOD.Tests
{
    public static class TestEngine
    {
        public static void Boot()
        {
            // Each boot gets its own temporary subdirectory and clears PlayerPrefs, so saved
            // progress does not carry over between tests.
            Engine.Boot(Directory.CreateTempSubdirectory("sod").FullName);
            PlayerPrefs.DeleteAll();
        }

        // a fresh start in a scene, after `prepare` has set the saved progress
        public static void Load(string scene, System.Action prepare = null)
        {
            Boot();
            // LocalDB is initialised before prepare runs, so prepare's values replace the
            // defaults; the scene is loaded only after that, and two frames let it start.
            LocalDB.Init();
            if (prepare != null)
            {
                prepare();
            }
            Scenes.Register();
            Engine.LoadScene(scene);
            Engine.Frames(2);
        }

        // the Game scene after the first touch, with the moto running
        public static void StartRace(System.Action prepare = null)
        {
            Load("Game", prepare);
            // The speed is set to the start value before the first touch; the loop waits up to 200
            // frames and stops as soon as the run state is reached.
            Game.moveSpeed = Global.START_CAR_SPEED;
            Touch();
            for (int i = 0; i < 200 && Game.Instance.state != Game.ST_RUN; i++)
            {
                Engine.Frame();
            }
        }

        public static void Touch()
        {
            // Press and release are one frame apart, so the game sees a complete tap.
            Input.Touch(true);
            Engine.Frame();
            Input.Touch(false);
        }

        public static bool Click(string path)
        {
            // One frame is stepped before returning, so the UI has handled the click when the
            // caller checks it.
            bool hit = UICamera.Click(Engine.Find(path));
            Engine.Frame();
            return hit;
        }

        // what the game and the stand-ins print while `run` runs
        public static string Output(System.Action run)
        {
            // Console output is redirected only while run executes, and the finally block restores
            // it even if run throws.
            StringWriter output = new StringWriter();
            TextWriter console = System.Console.Out;
            System.Console.SetOut(output);
            try
            {
                run();
            }
            finally
            {
                System.Console.SetOut(console);
            }
            return output.ToString();
        }

        public static bool Shown(string path)
        {
            // activeInHierarchy is false when any parent is inactive, so a child of a hidden
            // dialog counts as not shown.
            return Engine.Find(path).activeInHierarchy;
        }

        public static string Text(string path)
        {
            return Engine.Find(path).GetComponent<UILabel>().text;
        }
    }
}
