namespace GarmeFen.Core.Settings.New
{
    public static class SettingWriter
    {
        public static void Set<TStore, TValue>(this ISettingWriter writer, ISetting<TStore, TValue> setting, TValue value)
            where TStore : ISettingsStore
        {
            // Lets the setting turn its typed value into the stored form.
            setting.WriteTo(writer, value);
        }
    }
}
