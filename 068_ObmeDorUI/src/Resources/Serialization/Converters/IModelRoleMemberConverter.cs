using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts ModelRoleMember to and from its serialization model SRoleMember; implemented by ModelRoleMemberConverter.
    /// </summary>
    public interface IModelRoleMemberConverter : ISerializationConverter<ModelRoleMember, SRoleMember>
    {
    }
}
