/*
 * Caption and value string pair used by SDataSourceOptionedStringListSetting.
 */
namespace ObmeDor.SerializationModel
{
    public class SOptionedString
    {
        public string Caption { get; set; } = null!;
        public string Value { get; set; } = null!;
    }
}
