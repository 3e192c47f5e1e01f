/*
 * Data-source setting with a key, a caption and a long value; unlike SDataSourceLongSetting, it
 * carries a caption.
 */
namespace ObmeDor.SerializationModel
{
    public class SDataSourceOptionedLongSetting : ISDataSourceSetting
    {
        public string Key { get; set; } = null!;

        public string Caption { get; set; } = null!;

        public long Value { get; set; }
    }
}
