namespace Pelvazo.FeatureSwitching
{
    /// <summary>A source of values that override the switches' defaults, by switch key.</summary>
    public interface IFeatureSwitchOverrideProvider
    {
        /// <summary>Reads the current user's overrides (e.g. from the request) at the start of a request.</summary>
        void InitializeUserOverrides();

        /// <summary>The override for the key, or null when this source has none.</summary>
        bool? GetOverride(string key);

        void Override(string key, bool value);

        void ResetOverrides();
    }
}
