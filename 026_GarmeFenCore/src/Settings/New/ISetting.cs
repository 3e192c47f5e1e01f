/*
 * Adds a typed Value, plus WriteTo for storing a value through a writer.
 */
namespace GarmeFen.Core.Settings.New
{
    public interface ISetting<TStore, TValue> : ISetting<TStore>
        where TStore : ISettingsStore
    {
        TValue Value { get; }
        void WriteTo(ISettingWriter writer, TValue value);
    }
}
