using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts ResolvedModelRoleMembers to and from its serialization model SResolvedRoleMembers; implemented by ResolvedModelRoleMembersConverter.
    /// </summary>
    public interface IResolvedModelRoleMembersConverter : ISerializationConverter<ResolvedModelRoleMembers, SResolvedRoleMembers>
    {
    }
}
