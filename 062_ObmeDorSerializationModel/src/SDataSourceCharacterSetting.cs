/*
 * Data-source setting pairing a string key with a single char.
 */
namespace ObmeDor.SerializationModel
{
    public class SDataSourceCharacterSetting : ISDataSourceSetting
    {
        public string Key { get; set; } = null!;

        public char Value { get; set; }
    }
}
