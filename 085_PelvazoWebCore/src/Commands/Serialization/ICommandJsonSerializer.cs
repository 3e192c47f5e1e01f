/*
 * Converts commands to and from JSON; Deserialize only accepts command types.
 */
#nullable enable


namespace Pelvazo.Web.Core.Commands.Serialization
{
    public interface ICommandJsonSerializer
    {
        string Serialize(ICommandBase value);
        T Deserialize<T>(string json) where T : ICommandBase;
    }
}
