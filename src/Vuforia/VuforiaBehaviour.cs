/*
 * On Awake, picks an IUnityPlayer implementation for the running platform and hands it to the base
 * class. It then adds ComponentFactoryStarterBehaviour to the same GameObject, which installs the
 * behaviour component factory. The static Instance property finds the scene's VuforiaBehaviour and
 * caches it.
 */
using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// This script is an entry point for Vuforia initialization
    /// and triggers all other Vuforia classes.
    ///
    /// Attach this script to your main Unity camera.
    /// </summary>
    public class VuforiaBehaviour : VuforiaAbstractBehaviour
    {
        private static VuforiaBehaviour mVuforiaBehaviour = null;            

        protected void Awake()
        {
            // NullUnityPlayer stays in use when none of the platform checks below match.
            IUnityPlayer unityPlayer = new NullUnityPlayer();

            if (Application.platform == RuntimePlatform.Android)
            {
                unityPlayer = new AndroidUnityPlayer();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                unityPlayer = new IOSUnityPlayer();
            }
            else if (VuforiaRuntimeUtilities.IsPlayMode())
            {
                unityPlayer = new PlayModeUnityPlayer();
            }

            SetUnityPlayerImplementation(unityPlayer);

            gameObject.AddComponent<ComponentFactoryStarterBehaviour>();
        }

        #region PUBLIC_PROPERTIES

        /// <summary>
        /// get Vuforia behaviour instance
        /// </summary>
        public static VuforiaBehaviour Instance
        {
            get {
                // Unity's equality operator treats a destroyed object as null. The search
                // therefore runs again after the cached object is destroyed, and the property
                // returns null if no VuforiaBehaviour exists.
                if ((mVuforiaBehaviour == null))
                {
                    mVuforiaBehaviour = Object.FindObjectOfType<VuforiaBehaviour>();
                }
                return mVuforiaBehaviour;
            }
        }

        #endregion //PUBLIC_PROPERTIES        
    }
}
