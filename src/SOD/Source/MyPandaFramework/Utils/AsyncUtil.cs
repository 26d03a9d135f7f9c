/*
 * Runs a level load as a coroutine on IceEngineCore.behaviour, which InitBehaviour must have set.
 * The AsyncOperation goes into the static async field so callers can poll its progress.
 */
using System.Collections;
using UnityEngine;
using IceEngine.Core;

namespace IceEngine.Utils
{
    public static class AsyncUtil
    {
        public static AsyncOperation async;

        public static void AsyncLoadLevel(string level)
        {
            IceEngineCore.behaviour.StartCoroutine(Load(level));
        }

        static IEnumerator Load(string level)
        {
            async = Application.LoadLevelAsync(level);
            yield return async;
        }
    }
}
