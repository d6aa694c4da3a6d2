/*
 * Simulates the Facebook plugin for tests, using the shared test config node. Initialize
 * deserializes the node and builds one TestEvent each for login, invite and app request, which
 * route results to this class's events. It raises Initialized at once if the config marks Facebook
 * as initialized. Login, Invite and AppRequest defer their outcome through
 * InvokeAfterRealtimeRandom with bounds 0.2 and 0.5, and pick success or failure from the
 * configured result. Without a config node they report failure. Login sets the config's isLoggedIn
 * flag, which IsLoggedIn reads back, and Logout clears it. Graph requests complete with two nulls,
 * and sharing and liking only log.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Valtanix.Data.Config;

using Valtanix.Plugins.Social;

namespace Valtanix.TestModules.Plugins.Social
{
    public class Facebook : IFacebook
    {
        /// <summary>
        /// Assigned only in Initialize. While it is null, IsInitialized, IsAvailable and IsLoggedIn
        /// read false, GetUserId returns an empty string, and the deferred actions report failure.
        /// </summary>
        PluginsConfigNode configNode;

        /// <summary>
        /// These are built in Initialize. The action methods use them only when configNode is set,
        /// which also happens only in Initialize.
        /// </summary>
        TestConfig.TestEvent loginEvent;
        TestConfig.TestEvent inviteEvent;
        TestConfig.TestEvent appRequestEvent;

        public bool IsInitialized
        {
            get
            {
                // The config flag is read on each access, so edits to the node show at once.
                return configNode != null && configNode.social.facebook.isInitialized;
            }
        }

        public bool IsAvailable
        {
            get
            {
                return configNode != null && configNode.social.facebook.isAvailable;
            }
        }

        public void Initialize()
        {
            var container = Core.Config.GetContainer(PluginsConfigNode.configKey);
            if (container != null)
            {
                configNode = container.Deserialize<PluginsConfigNode>();
            }

            // A fresh default result is used when there is no config. Otherwise the node's
            // instance is captured once here, and that same object is passed to every
            // LoginSuccess.
            var loginResult = new FacebookLoginResult();
            if (configNode != null)
            {
                loginResult = configNode.social.facebook.loginResultData;
            }

            // Success looks up the LoginSuccess event when it fires. The fail, invite and request
            // actions also look up their events when they fire, so handlers added after
            // Initialize are reached too.
            loginEvent = new TestConfig.TestEvent()
            {
                SuccessAction = () =>
                {
                    if (LoginSuccess != null) LoginSuccess(loginResult);
                },
                FailAction = () => { if (LoginFail != null) LoginFail(); },
            };
            inviteEvent = new TestConfig.TestEvent()
            {
                SuccessAction = () => { if (InviteSuccess != null) InviteSuccess(); },
                FailAction = () => { if (InviteFail != null) InviteFail(); },
            };
            appRequestEvent = new TestConfig.TestEvent()
            {
                SuccessAction = () => { if (AppRequestSuccess != null) AppRequestSuccess(); },
                FailAction = () => { if (AppRequestFail != null) AppRequestFail(); },
            };

            // Raised synchronously inside Initialize, so only handlers added before this call
            // receive it.
            if (configNode != null && configNode.social.facebook.isInitialized)
            {
                if (Initialized != null)
                {
                    Initialized();
                }
            }
        }

        public void Deinitialize()
        {
        }

        public bool IsLoggedIn()
        {
            if (configNode != null)
            {
                return configNode.social.facebook.isLoggedIn;
            }
            return false;
        }

        public string GetUserId()
        {
            if (configNode != null)
            {
                return configNode.social.facebook.userId;
            }

            return string.Empty;
        }

        public void Login()
        {
            if (configNode != null)
            {
                Utilities.Utils.InvokeAfterRealtimeRandom(() =>
                {
                    if (configNode != null)
                    {
                        // isLoggedIn becomes true before the configured result is applied, so it
                        // stays true even when the result is Fail and LoginFail fires.
                        configNode.social.facebook.isLoggedIn = true;

                        // loginResult is read when the delayed action runs, so a change made
                        // during the delay takes effect.
                        loginEvent.PerformAction(configNode.social.facebook.loginResult);
                    }
                    else
                    {
                        configNode.social.facebook.isLoggedIn = false;

                        loginEvent.PerformAction(TestConfig.ActionResult.Fail);
                    }

                }, 0.2f, 0.5f);
            }
            else
            {
                // With no config the login fails after the delay, and login state is not touched.
                Utilities.Utils.InvokeAfterRealtimeRandom(() =>
                {
                    if (LoginFail != null)
                    {
                        LoginFail();
                    }
                }, 0.2f, 0.5f);
            }
        }

        /// <summary>
        /// The outcome is reported through AppRequestSuccess or AppRequestFail according to
        /// appRequestResult.
        /// </summary>
        public void AppRequest(string message, string[] to, string data, string title, string[] excludeIds,
            int maxRecipents, Action<string, object> completionHandler)
        {
            if (configNode != null)
            {
                Utilities.Utils.InvokeAfterRealtimeRandom(() =>
                {
                    if (configNode != null)
                    {
                        // appRequestResult is read when the delayed action runs, not when
                        // AppRequest is called.
                        appRequestEvent.PerformAction(configNode.social.facebook.appRequestResult);
                    }
                    else
                    {
                        appRequestEvent.PerformAction(TestConfig.ActionResult.Fail);
                    }

                }, 0.2f, 0.5f);
            }
            else
            {
                Utilities.Utils.InvokeAfterRealtimeRandom(() =>
                {
                    if (AppRequestFail != null)
                    {
                        AppRequestFail();
                    }
                }, 0.2f, 0.5f);
            }
        }

        /// <summary>
        /// Clears the config flag when there is one, then raises LogoutSuccess even without config.
        /// The call is synchronous, unlike Login.
        /// </summary>
        public void Logout()
        {
            if (configNode != null)
            {
                configNode.social.facebook.isLoggedIn = false;
            }
            Log.Info("Facebook logout");

            if (LogoutSuccess != null)
            {
                LogoutSuccess();
            }
        }

        public void Invite(string subject, string inviteMessage, string inviteLink)
        {
            // Forwards a null recipient list to the four-argument overload.
            Invite(subject, inviteMessage, inviteLink, null);
        }

        public void Invite(string subject, string inviteMessage, string inviteLink, List<string> toFBUsers)
        {
            if (configNode != null)
            {
                Utilities.Utils.InvokeAfterRealtimeRandom(() =>
                {
                    if (configNode != null)
                    {
                        // inviteResult is read when the delayed action runs. InviteSuccess or
                        // InviteFail fires according to it.
                        inviteEvent.PerformAction(configNode.social.facebook.inviteResult);
                    }
                    else
                    {
                        inviteEvent.PerformAction(TestConfig.ActionResult.Fail);
                    }

                }, 0.2f, 0.5f);
            }
            else
            {
                Utilities.Utils.InvokeAfterRealtimeRandom(() =>
                {
                    if (InviteFail != null)
                    {
                        InviteFail();
                    }
                }, 0.2f, 0.5f);
            }
        }

        /// <summary>
        /// After the delay, calls completionHandler with null for both arguments whatever the path,
        /// method or parameters. A null handler is skipped.
        /// </summary>
        public void GraphRequest(string path, HTTPMethod httpMethod, Dictionary<string, object> parameters,
            Action<string, object> completionHandler)
        {
            Utilities.Utils.InvokeAfterRealtimeRandom(() =>
            {
                if (completionHandler != null)
                {
                    completionHandler(null, null);
                }

            }, 0.2f, 0.5f);
        }

        /// <summary>
        /// Forwards null parameters to the four-argument overload.
        /// </summary>
        public void GraphRequest(string path, HTTPMethod httpMethod, Action<string, object> completionHandler)
        {
            GraphRequest(path, httpMethod, null, completionHandler);
        }

        /// <summary>
        /// Gives the same result as the four-argument overload, but schedules its own delayed
        /// callback.
        /// </summary>
        public void GraphRequest(string path, Action<string, object> completionHandler)
        {
            Utilities.Utils.InvokeAfterRealtimeRandom(() =>
            {
                if (completionHandler != null)
                {
                    completionHandler(null, null);
                }

            }, 0.2f, 0.5f);
        }

        public void Share(string subject, string link, string pictureUrl, string shareMessage)
        {
            Log.Info("Facebook share");
        }

        public void ShareWithTexture(string subject, string link, Texture2D picture, string shareMessage)
        {
            Log.Info("Facebook share with texture");
        }

        public void Like()
        {
            Log.Info("Facebook like");
        }

        /// <summary>
        /// Each event is raised only after a null check, so having no subscribers is harmless.
        /// </summary>
        public event Action Initialized;
        public event Action<FacebookLoginResult> LoginSuccess;
        public event Action LoginFail;
        public event Action LogoutSuccess;
        public event Action InviteSuccess;
        public event Action InviteFail;
        public event Action AppRequestSuccess;
        public event Action AppRequestFail;
    }
}
