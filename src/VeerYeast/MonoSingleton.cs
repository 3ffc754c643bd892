using UnityEngine;

namespace VeerYeast
{
    /// <summary>
    /// Single scene component of type T. Instance is resolved on first access: the component
    /// already in the scene if there is one, otherwise a new GameObject named after the type that
    /// carries it. Nothing here depends on Awake or Start, so subclasses keep their own.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _Instance;

        public static T Instance
        {
            get
            {
                // Unity's == also treats a destroyed component as null, so a new one is found
                // or created after the old one is gone.
                if (_Instance == null)
                {
                    _Instance = Object.FindObjectOfType<T>();
                    if (_Instance == null)
                    {
                        _Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _Instance;
            }
        }
    }
}
