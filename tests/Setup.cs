using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SOD.Tests
{
    public static class TestEngine
    {
        public static void Boot()
        {
            UnityEngine.Engine.Boot(Directory.CreateTempSubdirectory("sod").FullName);
            UnityEngine.PlayerPrefs.DeleteAll();
        }
    }
}
