/*
 * Simulates an app rating prompt for tests. ShowRatePopup and OpenRatePage store the caller's
 * callback and raise their opened event at once. Both then call ProcessRate, which reports the
 * outcome after a delay through the callback and through RatingSuccess or RatingFail. The outcome
 * comes from the config node read in Initialize; without one the rating always succeeds.
 * IsAvailable is false without config.
 */
using System;

using Valtanix.Data.Config;

using Valtanix.Plugins.Social;

namespace Valtanix.TestModules.Plugins.Social
{
    public class Rating : IRating
    {
        /// <summary>
        /// Only the latest callback is kept. A second request before the first finishes overwrites
        /// it, so both delayed outcomes go to the newer callback.
        /// </summary>
        Action<bool> ratingCallback;

        TestConfig.TestEvent showEvent;

        PluginsConfigNode configNode;

        public void Initialize()
        {
            var container = Core.Config.GetContainer(PluginsConfigNode.configKey);
            if (container != null)
            {
                configNode = container.Deserialize<PluginsConfigNode>();
            }
        }

        public void Deinitialize()
        {
        }

        public bool IsAvailable()
        {
            if (configNode != null)
            {
                return configNode.social.rating.isAvailable;
            }
            return false;
        }

        public void ShowRatePopup(Action<bool> callback = null)
        {
            ratingCallback = callback;

            if (RatingPopupOpened != null)
            {
                RatingPopupOpened();
            }

            // Runs after the opened event, so its handlers fire before any outcome.
            ProcessRate();
        }

        public void OpenRatePage(Action<bool> callback = null)
        {
            ratingCallback = callback;

            if (RatingPageOpened != null)
            {
                RatingPageOpened();
            }

            ProcessRate();
        }

        void ProcessRate()
        {
            if (configNode != null)
            {
                // A new event is built on each call. The delayed action reads the showEvent field,
                // so it uses whichever event is newest when it runs.
                showEvent = new TestConfig.TestEvent()
                {
                    SuccessAction = () =>
                    {
                        // The callback runs before the event, with true on success and false on
                        // fail.
                        if (ratingCallback != null)
                        {
                            ratingCallback(true);
                        }

                        if (RatingSuccess != null)
                        {
                            RatingSuccess();
                        }
                    },
                    FailAction = () =>
                    {
                        if (ratingCallback != null)
                        {
                            ratingCallback(false);
                        }

                        if (RatingFail != null)
                        {
                            RatingFail();
                        }
                    },
                };
                Utilities.Utils.InvokeAfterRealtimeRandom(() =>
                {
                    // ratingResult is read when the delayed action runs, using bounds 0.2 and 0.5.
                    showEvent.PerformAction(configNode.social.rating.ratingResult);

                }, 0.2f, 0.5f);
            }
            else
            {
                // With no config, the rating succeeds after a delay with bounds 0.3 and 0.5.
                Utilities.Utils.InvokeAfterRealtimeRandom(() =>
                {
                    if (ratingCallback != null)
                    {
                        ratingCallback(true);
                    }

                    if (RatingSuccess != null)
                    {
                        RatingSuccess();
                    }

                }, 0.3f, 0.5f);
            }
        }

        public event Action RatingPageOpened;
        public event Action RatingPopupOpened;
        public event Action RatingSuccess;
        public event Action RatingFail;
    }
}
