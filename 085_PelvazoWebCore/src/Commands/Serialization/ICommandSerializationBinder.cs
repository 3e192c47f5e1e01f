using Newtonsoft.Json.Serialization;

namespace Pelvazo.Web.Core.Commands.Serialization
{
    /// <summary>
    /// The binder commands are deserialized with: it binds only the types its checkers allow.
    /// </summary>
    public interface ICommandSerializationBinder : ISerializationBinder
    {
    }
}
