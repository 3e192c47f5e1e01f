namespace Pelvazo.FeatureSwitching
{
    /// <summary>The override provider that every <see cref="FeatureSwitch"/> consults; the program sets it at start.</summary>
    public static class FeatureSwitchOverrides
    {
        private static volatile IFeatureSwitchOverrideProvider _provider;

        public static void SetOverrideProvider(IFeatureSwitchOverrideProvider provider) => _provider = provider;

        public static void InitializeUserOverrides() => _provider?.InitializeUserOverrides();

        /// <summary>The override for the key, or null when there is none or no provider is set.</summary>
        public static bool? GetOverride(string key) => _provider?.GetOverride(key);
    }
}
