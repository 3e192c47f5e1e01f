using Autofac.AttributeExtensions;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IModelRoleDimensionPermissionFilter to and from its serialization model SRoleDimensionPermissionFilter; implemented by ModelRoleDimensionPermissionFilterConverter.
    /// </summary>
    public interface IModelRoleDimensionPermissionFilterConverter : ISerializationConverter<IModelRoleDimensionPermissionFilter, SRoleDimensionPermissionFilter>
    {
    }
}
