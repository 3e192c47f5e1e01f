/*
 * Declares generic conversion of values to and from JSON strings for the client.
 */
namespace Pelvazo.Web.Core.Serialization
{
    public interface IClientJsonSerializer
    {
        string Serialize<T>(T value);
        T Deserialize<T>(string json);
    }
}
