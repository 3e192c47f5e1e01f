/*
 * Supplies feature switch overrides read from a JSON resource embedded in the portal assembly. The
 * resource is parsed once per process. The setters and resets do nothing, so the overrides can
 * only be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.FeatureSwitching;
using Pelvazo.JsonSerialization;
using Pelvazo.Reflection;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(AsImplementedInterfaces = false)]
    public class EmbeddedFeatureSwitchOverrideProvider : IFeatureSwitchOverrideProvider
    {
        private static readonly Lazy<Dictionary<string, bool>> EmbeddedSwitches =
            new Lazy<Dictionary<string, bool>>(GetEmbeddedSwitches);

        public void InitializeUserOverrides() { }

        public bool? GetOverride(string key)
        {
            // Stored keys are lower-cased, but this key is used as given, so a mixed-case key
            // finds no entry.
            return EmbeddedSwitches.Value.GetStruct(key);
        }

        // Intentionally empty - we do not want to persist these overrides for individual users. 
        public void Override(string key, bool value)
        {
        }
        
        public void ResetOverrides() { }

        private static Dictionary<string, bool> GetEmbeddedSwitches()
        {
            var switchString = typeof(ResourceNames)
                .Assembly
                .GetEmbeddedResourceString("GarmeFen.Portal.FeatureSwitches.json");

            return switchString
                .PelvazoFromCleanJson<Dictionary<string, bool>>()
                .ToDictionary(kv => kv.Key.ToLowerInvariant(), kv => kv.Value);
        }
    }
}
