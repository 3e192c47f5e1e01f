using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IModelRoleModelPermissionsState to and from its serialization model SRoleModelPermissions; implemented by ModelRoleModelPermissionsConverter.
    /// </summary>
    public interface IModelRoleModelPermissionsConverter : ISerializationConverter<IModelRoleModelPermissionsState, SRoleModelPermissions>
    {
    }
}
