/*
 * Data-source setting with a key, a caption and a string value that, unlike
 * SDataSourceStringSetting, is serialized without encryption.
 */
namespace ObmeDor.SerializationModel
{
    public class SDataSourceOptionedStringSetting : ISDataSourceSetting
    {
        public string Key { get; set; } = null!;

        public string Caption { get; set; } = null!;

        public string Value { get; set; } = null!;
    }
}
