/*
 * Serializable test settings for Facebook: availability, initialized and logged-in flags, the
 * login result data and user id, and the login, invite and app request results, which fail by
 * default.
 */
using System;

using Valtanix.Data.Config;
using Valtanix.Plugins.Social;

using UnityEngine;

namespace Valtanix.TestModules.Plugins.Social
{
    [Serializable]
    public class FacebookConfig
    {
        public bool isAvailable;
        public bool isInitialized;

        /// <summary>
        /// Facebook.Login sets this and Logout clears it at runtime on the deserialized node.
        /// </summary>
        public bool isLoggedIn;
        public FacebookLoginResult loginResultData;

        public string userId = "FacebookUser1";

        [Space]
        public TestConfig.ActionResult loginResult = TestConfig.ActionResult.Fail;

        [Space]
        public TestConfig.ActionResult inviteResult = TestConfig.ActionResult.Fail;

        [Space]
        public TestConfig.ActionResult appRequestResult = TestConfig.ActionResult.Fail;
    }
}
