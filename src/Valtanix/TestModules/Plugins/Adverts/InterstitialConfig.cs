/*
 * Serializable test settings for interstitial adverts: the show result and a more-games
 * availability flag.
 */
using System;
using UnityEngine;

namespace Valtanix.TestModules.Plugins.Adverts
{
    [Serializable]
    public class InterstitialConfig
    {
        public TestConfig.ActionResult showInterstitialResult;
        public bool isMoreGamesAvailable = true;
    }
}
