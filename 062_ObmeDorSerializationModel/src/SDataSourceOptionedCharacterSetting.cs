/*
 * Data-source setting with a key, a caption and a char value; unlike SDataSourceCharacterSetting,
 * it carries a caption.
 */
namespace ObmeDor.SerializationModel
{
    public class SDataSourceOptionedCharacterSetting : ISDataSourceSetting
    {
        public string Key { get; set; } = null!;

        public string Caption { get; set; } = null!;

        public char Value { get; set; }
    }
}
