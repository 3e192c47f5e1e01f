using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.CubeModel;
using ObmeDor.Serialization.Converters;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IModelRoleDimensionPermissions to and from its serialization model SRoleDimensionPermissions; implemented by ModelRoleDimensionPermissionsConverter.
    /// </summary>
    public interface IModelRoleDimensionPermissionsConverter : ISerializationConverter<IModelRoleDimensionPermissions, SRoleDimensionPermissions>
    {
    }
}
