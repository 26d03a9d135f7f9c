using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SOD.Tests
{
    public static class TestEngine
    {
        public static void Boot()
        {
            Engine.Boot(Directory.CreateTempSubdirectory("sod").FullName);
            PlayerPrefs.DeleteAll();
        }

        // a fresh start in a scene, after `prepare` has set the saved progress
        public static void Load(string scene, System.Action prepare = null)
        {
            Boot();
            LocalDB.Init();
            if (prepare != null)
            {
                prepare();
            }
            Scenes.Register();
            Engine.LoadScene(scene);
            Engine.Frames(2);
        }

        public static bool Click(string path)
        {
            bool hit = UICamera.Click(Engine.Find(path));
            Engine.Frame();
            return hit;
        }

        // what the game and the stand-ins print while `run` runs
        public static string Output(System.Action run)
        {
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
            return Engine.Find(path).activeInHierarchy;
        }

        public static string Text(string path)
        {
            return Engine.Find(path).GetComponent<UILabel>().text;
        }
    }
}
