/*
 * Requires implementers to expose a readable and writable string Key property.
 */
namespace ObmeDor.SerializationModel
{
    public interface ISDataSourceSetting
    {
        string Key { get; set; }
    }
}
