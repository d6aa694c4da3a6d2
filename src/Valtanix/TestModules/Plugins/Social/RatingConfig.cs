/*
 * Serializable test settings for rating: availability, which is on by default, and the result a
 * rating yields.
 */
using System;
using UnityEngine;

namespace Valtanix.TestModules.Plugins.Social
{
    [Serializable]
    public class RatingConfig
    {
        public bool isAvailable = true;

        public TestConfig.ActionResult ratingResult;
    }
}
