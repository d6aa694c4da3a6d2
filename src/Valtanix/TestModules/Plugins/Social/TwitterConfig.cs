/*
 * Serializable test settings for Twitter: whether tweeting is possible, the follow state, and the
 * follow and follow-check results, which both fail by default.
 */
using System;

using UnityEngine;

namespace Valtanix.TestModules.Plugins.Social
{
    [Serializable]
    public class TwitterConfig
    {
        public bool canTweet;

        public bool isFollowed;
        public TestConfig.ActionResult followResult = TestConfig.ActionResult.Fail;
        public TestConfig.ActionResult followCheckResult = TestConfig.ActionResult.Fail;
    }
}
