/*
 * Serializable test settings for SMS: availability and the value ShowComposer returns.
 */
using System;

using Valtanix.Plugins.Social;

using UnityEngine;

namespace Valtanix.TestModules.Plugins.Social
{
    [Serializable]
    public class SMSConfig
    {
        public bool isAvailable;
        public bool showComposerResult;
    }
}
