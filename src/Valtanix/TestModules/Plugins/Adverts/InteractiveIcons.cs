/*
 * Simulates interactive advert icons for tests. Availability comes from test config when
 * Initialize found one, and is true otherwise. Show and Hide keep a list of shown variants and
 * raise the matching events. The register and unregister methods only log some of their arguments.
 * InitializeCoreUIInteractiveIcon attaches the component that animates an icon together with its
 * parent window.
 */
using System.Collections.Generic;
using System;
using Valtanix.Plugins.Adverts;
using UnityEngine;

namespace Valtanix.TestModules.Plugins.Adverts
{
    [Serializable]
    public class InteractiveIconsConfig
    {
        public bool isAvailable = true;
    }

    public class InteractiveIcons : IInteractiveIcons
    {
        PluginsConfigNode configNode;
        #region IInteractiveIcons implementation
        public InteractiveIcons()
        {
            ShownVariants = new List<string>();
        }

        public List<string> ShownVariants { get; private set; }

        public bool IsShown { get; private set; }

        /// <summary>
        /// Returns true whenever no config was loaded, including before Initialize.
        /// </summary>
        public bool IsAvailable()
        {
            if (configNode == null)
            {
                return true;
            }
            return configNode.ads.interactiveIcons.isAvailable;
        }

        public void Initialize()
        {

            Data.Container containerTestPlugins = Core.Config.GetContainer("testPlugins");
            if (containerTestPlugins != null)
            {
                 configNode = containerTestPlugins.Deserialize<PluginsConfigNode>();
            }

        }

        public void Deinitialize()
        {
        }

        public void RegisterSceneInteractiveIcon(int iconId)
        {
            Log.InfoFormat("RegisterSceneInteractiveIcon {0}", iconId);
        }

        public void UnegisterSceneInteractiveIcon(int iconId, float timeToHide)
        {
            Log.InfoFormat("UnregisterSceneInteractiveIcon {0}", iconId);
        }

        public void RegisterInteractiveIconPlacement(int xPos, int yPos, int size)
        {
            Log.InfoFormat("Register interactive icon @ ({0}, {1})", xPos, yPos);
        }

        public void UnregisterInteractiveIconPlacement(int xPos, int yPos, float timeToHide)
        {
            Log.InfoFormat("Unregister interactive icon @ ({0}, {1})", xPos, yPos);
        }

        /// <summary>
        /// Unity runs the new component's Awake when the object is active, and Awake looks up a
        /// parent window, so the object should already sit inside one.
        /// </summary>
        public void InitializeCoreUIInteractiveIcon(GameObject gameObject)
        {
            gameObject.AddComponent<CoreUIInteractiveIcon>();
        }

        public event Action<string> IconsShown;

        public event Action<string> IconsHidden;

        public void Show(string variant)
        {
            // List.Add keeps duplicates, so showing the same variant twice lists it twice.
            ShownVariants.Add(variant);
            if (IconsShown != null)
            {
                IconsShown(variant);
            }
        }

        public void Hide(string variant)
        {
            // Remove drops only the first match and does nothing if the variant is absent;
            // IconsHidden is raised either way.
            ShownVariants.Remove(variant);
            if (IconsHidden != null)
            {
                IconsHidden(variant);
            }
        }

        #endregion
    }
}
