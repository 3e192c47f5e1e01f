/*
 * Data-source setting holding a key and its file value as a string.
 */
namespace ObmeDor.SerializationModel
{
    public class SDataSourceFileSetting : ISDataSourceSetting
    {
        public string Key { get; set; } = null!;

        public string Value { get; set; } = null!;
    }
}
