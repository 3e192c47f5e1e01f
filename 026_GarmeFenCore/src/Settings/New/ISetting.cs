namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Binds a setting to exactly one store type, so each setting is read and written through a
    /// single store.
    /// </summary>
    public interface ISetting<TStore, TValue>
        where TStore : ISettingsStore
    {
        TValue Value { get; set; }
        TValue CachedValue { get; }
        void RefreshCache();
        string Description { get; }
        void Replace(TValue oldValue, TValue newValue);
        void WriteTo(ISettingWriter writer, TValue value);
    }
}
