using UnityEngine;

namespace PluginManager {
    using PluginManager.Ads;
    using System.Security;
    using PluginManager.Settings;

    /// <summary>
    /// Scene-wide holder for the ad ids.
    /// </summary>
    public class IDManager : MonoBehaviour {
        private static IDManager instance;

        [HideInInspector]
        public ADIDS _adids;

        private static object _lock = new object();
        private static bool applicationIsQuitting = false;
        public static IDManager Instance {
            get {
                // Once the application quits, this returns null, so no new IDManager is made then.
                if (applicationIsQuitting) {
                    return null;
                }

                lock (_lock) {
                    if (instance == null) {
                        instance = (IDManager)FindObjectOfType(typeof(IDManager));

                        // If the scene holds more than one IDManager, the first one found is
                        // returned without being created or made persistent.
                        if (FindObjectsOfType(typeof(IDManager)).Length > 1) {
                            return instance;
                        }

                        if (instance == null) {
                            GameObject singleton = new GameObject();
                            instance = singleton.AddComponent<IDManager>();
                            singleton.name = "(singleton) " + typeof(IDManager);

                            // Only an instance created here survives scene loads. One found in the
                            // scene is left as it is.
                            DontDestroyOnLoad(singleton);
                        }
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Only quitting sets the flag; a destroyed IDManager, e.g. in an unloaded scene, is found
        /// or made again on the next access.
        /// </summary>
        public void OnApplicationQuit() {
            applicationIsQuitting = true;
        }

        public void SetADIDS(ADIDS value) {
            _adids = value;
            if (_adids != null) {
                Debug.Log("adid is not null");
            }
            else {
                Debug.Log("adid is null");
            }
        }
    }
}
