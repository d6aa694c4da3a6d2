/*
 * Serializable test settings for the configuration plugin: a review flag and the key-value
 * parameters.
 */
using System;
using UnityEngine;

namespace Valtanix.TestModules.Plugins.Configuration
{
    [Serializable]
    public class ConfigurationConfig
    {
        public bool isInReview;
        public ParametersDictionary parameters;
    }
}
