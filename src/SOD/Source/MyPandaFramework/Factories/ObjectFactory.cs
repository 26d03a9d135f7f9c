/*
 * Clones any Unity object with Object.Instantiate and returns the copy as the prefab's own type.
 */
using UnityEngine;

namespace IceEngine.Factories
{
    public static class ObjectFactory
    {
        public static T Create<T>(T prefab) where T : Object
        {
            return (T)Object.Instantiate(prefab);
        }
    }
}
