/*
 * Maps a single role member between ModelRoleMember and SRoleMember. Id, Name, FriendlyName and
 * MemberType are copied as is, and Provider is turned into a string and back into a ProviderId.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IModelRoleMemberConverter) })]
    public class ModelRoleMemberConverter : ReferenceTypeConverter<ModelRoleMember, SRoleMember>, IModelRoleMemberConverter
    {
        protected override SRoleMember ToSerializationModelWhenNotNull(ModelRoleMember domainModel)
        {
            return new SRoleMember
            {
                Id = domainModel.Id,
                Name = domainModel.Name,
                FriendlyName = domainModel.FriendlyName,
                MemberType = domainModel.MemberType,
                Provider = (string)domainModel.Provider
            };
        }

        protected override ModelRoleMember ToDomainModelWhenNotNull(SRoleMember serializationModel)
        {
            // Arguments are positional: id, name, friendly name, member type, then the provider
            // rebuilt from its stored string.
            return new ModelRoleMember(serializationModel.Id, serializationModel.Name, serializationModel.FriendlyName, serializationModel.MemberType, new ProviderId(serializationModel.Provider));
        }
    }
}
