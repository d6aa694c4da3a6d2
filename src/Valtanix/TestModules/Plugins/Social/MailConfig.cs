/*
 * Serializable mail settings class that holds no fields.
 */
using System;

using Valtanix.Plugins.Social;

using UnityEngine;

namespace Valtanix.TestModules.Plugins.Social
{
    [Serializable]
    public class MailConfig
    {
    }
}
