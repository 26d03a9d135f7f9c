/*
 * Instance lazily creates a GameObject named IceEngineCore that survives level loads. Its Update
 * advances every IceTimer once a frame and drops each one whose Advance reports it finished. The
 * static behaviour field, set through InitBehaviour, is where helpers start coroutines.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IceEngine.Core
{
    public class IceEngineCore : MonoBehaviour
    {
        public static MonoBehaviour behaviour;
        static IceEngineCore instance;
        internal List<IceTimer> timers = new List<IceTimer>();

        public static void InitBehaviour(MonoBehaviour behaviour)
        {
            IceEngineCore.behaviour = behaviour;
        }

        internal static IceEngineCore Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("IceEngineCore");
                    instance = go.AddComponent<IceEngineCore>();
                    DontDestroyOnLoad(go);
                }
                return instance;
            }
        }

        void Update()
        {
            // Looping over a copy lets timer callbacks start new timers, which adds to timers,
            // without breaking the enumeration.
            foreach (IceTimer t in timers.ToArray())
            {
                if (t.Advance())
                {
                    timers.Remove(t);
                }
            }
        }
    }
}
