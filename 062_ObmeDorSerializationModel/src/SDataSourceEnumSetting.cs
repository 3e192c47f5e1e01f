/*
 * Data-source setting with a key, a caption and the chosen value as a string.
 */
namespace ObmeDor.SerializationModel
{
    public class SDataSourceEnumSetting : ISDataSourceSetting
    {
        public string Key { get; set; } = null!;

        public string Caption { get; set; } = null!;

        public string Value { get; set; } = null!;
    }
}
