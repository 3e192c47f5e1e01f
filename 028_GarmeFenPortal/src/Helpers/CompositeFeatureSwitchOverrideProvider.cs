/*
 * Combines five feature switch override providers into the one registered
 * IFeatureSwitchOverrideProvider. Reads ask them in a fixed priority order: session cookie,
 * request, application settings, embedded, then debug build. Initialize and reset go to all of
 * them, but writes go only to the first.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] {typeof(IFeatureSwitchOverrideProvider)})]
    internal class CompositeFeatureSwitchOverrideProvider : IFeatureSwitchOverrideProvider
    {
        private readonly IReadOnlyList<IFeatureSwitchOverrideProvider> _providers;

        public CompositeFeatureSwitchOverrideProvider(
            SessionCookieOverrideProvider sessionCookieOverrides, RequestOverrideProvider requestOverrides,
            ApplicationSettingsFeatureSwitchOverrideProvider applicationSettingsOverrides,
            EmbeddedFeatureSwitchOverrideProvider embeddedOverrides,
            DebugBuildOverrideProvider debugBuildOverrides)
        {
            // The array order is the priority order GetOverride uses, so reordering changes which
            // source wins.
            _providers = new IFeatureSwitchOverrideProvider[]
            {sessionCookieOverrides, requestOverrides, applicationSettingsOverrides, embeddedOverrides, debugBuildOverrides};
        }

        public void InitializeUserOverrides()
        {
            _providers.ForEach(p => p.InitializeUserOverrides());
        }

        public bool? GetOverride(string key)
        {
            // Select is lazy, so providers after the first one with a value are not asked. If none
            // has a value, FirstOrDefault over bool? yields null.
            return _providers
                .Select(p => p.GetOverride(key))
                .FirstOrDefault(o => o.HasValue);
        }

        public void Override(string key, bool value)
        {
            // Writes go only to the session cookie provider, which GetOverride also consults
            // first.
            _providers[0].Override(key, value);
        }

        public void ResetOverrides()
        {
            // Unlike Override, a reset reaches every provider.
            foreach (var provider in _providers)
                provider.ResetOverrides();
        }
    }
}
