// ReSharper disable once CheckNamespace
namespace Pelvazo.JsonSerialization
{
    /// <summary>
    /// Contract for turning T into a JSON string and back.
    /// </summary>
    public interface IGenericDataContractJsonSerializer<T>
    {
        string Serialize(T inputObject);
        T Deserialize(string json);
    }
}
