/*
 * Holds its content as a settable JSON string.
 */
namespace GarmeFen.Core.Resources
{
    public interface IJsonResource
    {
        string JsonString { get; set; }
    }
}
