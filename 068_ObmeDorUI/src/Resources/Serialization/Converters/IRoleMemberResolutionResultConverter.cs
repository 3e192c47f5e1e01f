using Autofac.AttributeExtensions;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IMemberUserResolutionResult to and from its serialization model SRoleMemberResolutionResult; implemented by RoleMemberResolutionResultConverter.
    /// </summary>
    public interface IRoleMemberResolutionResultConverter : ISerializationConverter<IMemberUserResolutionResult, SRoleMemberResolutionResult>
    {
    }
}
