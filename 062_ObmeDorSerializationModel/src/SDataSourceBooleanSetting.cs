/*
 * Data-source setting pairing a string key with a boolean value.
 */
namespace ObmeDor.SerializationModel
{
    public class SDataSourceBooleanSetting : ISDataSourceSetting
    {
        public string Key { get; set; } = null!;

        public bool Value { get; set; }
    }
}
