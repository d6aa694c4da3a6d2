/*
 * Keeps one instance across scene loads that asks the plugin's cloud save to synchronize when the
 * plugin manager reports ready or the login event fires. On pause and on quit it pushes game data
 * through GUtility, but only once the static isReady gate has been set elsewhere.
 */
using UnityEngine;
using PK;

namespace ElriLio
{
    public class CloudSave : MonoBehaviour
    {
        public static bool isReady = false;

        private static CloudSave instance = null;

        public static CloudSave Instance
        {
            get { return instance; }
        }

        void OnDestroy()
        {
            PluginManager.PluginManagerIsReadyEvent -= PMReady;
            PluginManager.LoginInGCSuccessfullEvent -= HandleLoginInGCSuccessfullEvent;
        }

        void Awake()
        {
            // Called before the duplicate check, and any duplicate instance is then destroyed, so
            // a single instance persists.
            DontDestroyOnLoad(gameObject);

            if (instance != null && instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                instance = this;
            }
        }

        void Start()
        {
            PluginManager.PluginManagerIsReadyEvent += PMReady;
            PluginManager.LoginInGCSuccessfullEvent += HandleLoginInGCSuccessfullEvent;
        }

        void HandleLoginInGCSuccessfullEvent()
        {
            PM.CloudSave.Synchronize();
        }

        void PMReady()
        {
            PM.CloudSave.Synchronize();
        }

        /// <summary>
        /// Runs on both pause and resume, because the pause argument is not checked.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (isReady) GUtility.Me.SetDataToiCould();
        }

        void OnApplicationQuit()
        {
            if (isReady) GUtility.Me.SetDataToiCould();
        }
    }
}
