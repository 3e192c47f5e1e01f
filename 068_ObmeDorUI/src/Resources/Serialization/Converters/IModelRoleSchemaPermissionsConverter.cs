using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IModelRoleSchemaPermissionsState to and from its serialization model SRoleSchemaPermissions; implemented by ModelRoleSchemaPermissionsConverter.
    /// </summary>
    public interface IModelRoleSchemaPermissionsConverter : ISerializationConverter<IModelRoleSchemaPermissionsState, SRoleSchemaPermissions>
    {
    }
}
