/*
 * Serializable test settings for video adverts: the availability flag and the extended result a
 * show produces.
 */
using System;
using UnityEngine;

namespace Valtanix.TestModules.Plugins.Adverts
{
    [Serializable]
    public class VideoConfig
    {
        public bool isAvailable;

        public TestConfig.ActionResultExtended showVideoResult;
    }
}
