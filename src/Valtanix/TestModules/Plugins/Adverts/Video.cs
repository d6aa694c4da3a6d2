/*
 * Simulates a video advert for tests by answering from the shared test plugins config node that
 * Initialize loads. Show records the variant and raises ShowingStart at once. It then hands the
 * outcome to InvokeAfterRealtimeRandom, which later finishes with success, fail or cancel, as the
 * configured result picks. Without a config node every show ends in success and IsAvailable
 * reports true. IsShowing is reset whenever a show finishes.
 */
using System;
using UnityEngine;

using Valtanix.Data.Config;

namespace Valtanix.TestModules.Plugins.Adverts
{
    public class Video : Valtanix.Plugins.Adverts.IVideo
    {
        public string ShownVariant { get; private set; }
        public bool IsShowing { get; private set; }

        /// <summary>
        /// When this is null, the methods below fall back to fixed defaults instead of reading
        /// config.
        /// </summary>
        PluginsConfigNode configNode;
        /// <summary>
        /// Replaced on each Show. The delayed action reads this field when it runs, so a second
        /// Show before the first finishes makes both delayed calls use the newer event and its
        /// variant.
        /// </summary>
        TestConfig.TestEvent showEvent;

        public void Initialize()
        {
            configNode = Core.Config.GetDeserializedContainer<PluginsConfigNode>(PluginsConfigNode.configKey);
        }

        public void Deinitialize()
        {
        }

        public void Show(string variant = null)
        {
            // These are set before ShowingStart, so its handlers already see the variant and
            // IsShowing as true.
            ShownVariant = variant;
            IsShowing = true;

            if (ShowingStart != null)
            {
                ShowingStart(variant);
            }

            if (configNode != null)
            {
                showEvent = new TestConfig.TestEvent()
                {
                    SuccessAction = () =>
                    {
                        // Each outcome clears both state properties before raising its event, so
                        // handlers see the advert as no longer showing.
                        ShownVariant = null;
                        IsShowing = false;

                        if (ShowingSuccess != null)
                        {
                            ShowingSuccess(variant);
                        }
                    },
                    FailAction = () =>
                    {
                        ShownVariant = null;
                        IsShowing = false;

                        if (ShowingFail != null)
                        {
                            ShowingFail(variant);
                        }
                    },
                    CancelAction = () =>
                    {
                        ShownVariant = null;
                        IsShowing = false;

                        if (ShowingCancel != null)
                        {
                            ShowingCancel(variant);
                        }
                    },
                };
                // The bounds passed are 0.2 and 0.5. showVideoResult is read when the delayed
                // action runs, not when Show is called, so an edit in between takes effect.
                Utilities.Utils.InvokeAfterRealtimeRandom(() =>
                {
                    showEvent.PerformAction(configNode.ads.video.showVideoResult);
                }, 0.2f, 0.5f);
            }
            else
            {
                // With no config node the show always succeeds, using bounds 0.3 and 0.5. Only
                // IsShowing is reset on this path; ShownVariant keeps the variant.
                Utilities.Utils.InvokeAfterRealtimeRandom(() =>
                {
                    IsShowing = false;
                    if (ShowingSuccess != null)
                    {
                        ShowingSuccess(variant);
                    }
                }, 0.3f, 0.5f);
            }
        }

        /// <summary>
        /// Only logs the variant; nothing is stored.
        /// </summary>
        public void Cache(string variant)
        {
            Log.InfoFormat("Cache video '{0}'", variant);
        }

        /// <summary>
        /// The variant is not consulted. The answer comes only from the config's isAvailable flag,
        /// and is true when no config was loaded.
        /// </summary>
        public bool IsAvailable(string variant)
        {
            if (configNode != null)
            {
                return configNode.ads.video.isAvailable;
            }

            return true;
        }

        public event Action<string> ShowingStart;
        public event Action<string> ShowingSuccess;
        public event Action<string> ShowingFail;
        public event Action<string> ShowingCancel;

        /// <summary>
        /// The accessors are empty: handlers are discarded and availability changes are never
        /// raised.
        /// </summary>
        public event Action<string, bool> AvailabilityChange { add { } remove { } }
    }
}
