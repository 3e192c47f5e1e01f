using Newtonsoft.Json.Serialization;

namespace Pelvazo.Web.Core.Commands.Serialization
{
    /// <summary>
    /// A binder that binds any type by name, unchecked; reached only through
    /// <see cref="ICommandSerializationBinder"/>.
    /// </summary>
    public interface IUnsafeSerializationBinder : ISerializationBinder
    {
    }
}
