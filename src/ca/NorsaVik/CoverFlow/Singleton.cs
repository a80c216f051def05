using UnityEngine;

namespace ca.NorsaVik.CoverFlow
{
    /// <summary>
    /// The one component of type T in the scene, found on first use and again after it is destroyed.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (!instance)
                    instance = (T)FindObjectOfType(typeof(T));
                return instance;
            }
        }
    }
}
