using UnityEngine;

namespace Tellafen.FarlandSkies.Core.Helpers
{
    /// <summary>
    /// Scene-wide access to one behaviour: the one already in the scene, or a new one on its own
    /// GameObject when there is none.
    /// </summary>
    public static class Singleton<T> where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                // A destroyed instance compares equal to null, so a new scene finds or makes its own.
                if (_instance == null)
                {
                    _instance = Object.FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _instance;
            }
        }
    }
}
