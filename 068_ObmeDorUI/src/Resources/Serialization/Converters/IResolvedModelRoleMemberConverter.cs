using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts ResolvedModelRoleMember to and from its serialization model SResolvedRoleMember; implemented by ResolvedModelRoleMemberConverter.
    /// </summary>
    public interface IResolvedModelRoleMemberConverter : ISerializationConverter<ResolvedModelRoleMember, SResolvedRoleMember>
    {
    }
}
