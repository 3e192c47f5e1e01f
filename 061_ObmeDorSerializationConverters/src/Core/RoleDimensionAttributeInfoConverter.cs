/*
 * Maps a role's dimension attribute info to its serialized form and back. The attribute id goes
 * through the injected IAttributeIdConverter, and the friendly name is copied unchanged.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Security;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] { typeof(IRoleDimensionAttributeInfoConverter) })]
    public class RoleDimensionAttributeInfoConverter : ReferenceTypeConverter<ModelRoleDimensionPermissionAttributeInfo,
            SRoleDimensionAttributeInfo>,
        IRoleDimensionAttributeInfoConverter
    {
        private readonly IAttributeIdConverter _attributeIdConverter;

        public RoleDimensionAttributeInfoConverter(IAttributeIdConverter attributeIdConverter)
        {
            _attributeIdConverter = attributeIdConverter;
        }

        // The id converter handles the attribute id. The save and load methods are exact inverses,
        // so a value survives a round trip if the id converter is symmetric.
        protected override SRoleDimensionAttributeInfo ToSerializationModelWhenNotNull(ModelRoleDimensionPermissionAttributeInfo domainModel)
        {
            return new SRoleDimensionAttributeInfo
            {
                AttributeId = _attributeIdConverter.ToSerializationModel(domainModel.AttributeId),
                FriendlyName = domainModel.FriendlyName
            };
        }

        protected override ModelRoleDimensionPermissionAttributeInfo ToDomainModelWhenNotNull(SRoleDimensionAttributeInfo serializationModel)
        {
            return new ModelRoleDimensionPermissionAttributeInfo(_attributeIdConverter.ToDomainModel(serializationModel.AttributeId),
                serializationModel.FriendlyName);
        }
    }
}
