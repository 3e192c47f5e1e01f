/*
 * Data-source setting pairing a string key with a 64-bit integer.
 */
namespace ObmeDor.SerializationModel
{
    public class SDataSourceLongSetting : ISDataSourceSetting
    {
        public string Key { get; set; } = null!;

        public long Value { get; set; }
    }
}
