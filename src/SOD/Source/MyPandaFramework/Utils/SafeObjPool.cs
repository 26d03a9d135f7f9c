/*
 * Pools instances per prefab for each type T. Spawn reuses an idle instance of the same prefab or
 * clones a new one, Despawn marks an instance idle, and GC destroys and forgets every idle one.
 * Spawn first drops entries whose objects were destroyed elsewhere, using Unity's null comparison.
 * Only a GameObject T is activated and deactivated; other types are handed out as they are.
 */
using System.Collections.Generic;
using UnityEngine;
using IceEngine.Factories;

namespace IceEngine.Utils
{
    public static class SafeObjPool<T> where T : Object
    {
        class Entry
        {
            public T prefab;
            public T obj;
            public bool idle;
        }

        static List<Entry> entries = new List<Entry>();

        public static T Spawn(T prefab)
        {
            entries.RemoveAll(e => e.obj == null);
            Entry entry = entries.Find(e => e.idle && e.prefab == prefab);
            if (entry == null)
            {
                entry = new Entry { prefab = prefab, obj = ObjectFactory.Create(prefab) };
                entries.Add(entry);
            }
            entry.idle = false;
            SetActive(entry.obj, true);
            return entry.obj;
        }

        public static void Despawn(T obj)
        {
            // An object with no entry here makes Find return null, and this line then throws
            // NullReferenceException.
            entries.Find(e => ReferenceEquals(e.obj, obj)).idle = true;
            SetActive(obj, false);
        }

        public static void GC()
        {
            foreach (Entry e in entries.FindAll(e => e.idle))
            {
                Object.Destroy(e.obj);
            }
            entries.RemoveAll(e => e.idle);
        }

        static void SetActive(T obj, bool active)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.SetActiveRecursively(active);
            }
        }
    }
}
