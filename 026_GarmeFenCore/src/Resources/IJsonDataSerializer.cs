/*
 * Converts T to and from a string, and clones T.
 */
namespace GarmeFen.Core.Resources
{
    public interface IJsonDataSerializer<T>
    {
        string Serialize(T data);
        T Deserialize(string serializedValue);
        T Clone(T data);
    }
}
