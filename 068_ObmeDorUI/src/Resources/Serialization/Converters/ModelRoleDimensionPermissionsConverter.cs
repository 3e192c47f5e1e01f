/*
 * Converts the permission settings of one cube dimension inside a role. The dimension id is
 * unwrapped to a string and rewrapped on load. The attribute goes through the attribute info
 * converter. Each filter member goes through the polymorphic filter converter, which picks cube
 * member or named set handling.
 */
using System.Linq;

using Autofac.AttributeExtensions;

using ObmeDor.CubeModel;
using ObmeDor.Serialization.Converters;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IModelRoleDimensionPermissionsConverter) })]
    public class ModelRoleDimensionPermissionsConverter :
        ReferenceTypeConverter
            <IModelRoleDimensionPermissions, SRoleDimensionPermissions>,
        IModelRoleDimensionPermissionsConverter
    {
        // filterMemberConverter handles each element of FilterMembers, and attributeInfoConverter
        // handles the single Attribute value.
        private IModelRoleDimensionPermissionFilterConverter filterMemberConverter;
        private IRoleDimensionAttributeInfoConverter attributeInfoConverter;

        public ModelRoleDimensionPermissionsConverter(IModelRoleDimensionPermissionFilterConverter filterMemberConverter, IRoleDimensionAttributeInfoConverter attributeInfoConverter)
        {
            this.filterMemberConverter = filterMemberConverter;
            this.attributeInfoConverter = attributeInfoConverter;
        }

        // CubeDimensionId is explicitly cast to string. FilterMeasures is assigned as is, while
        // FilterMembers is converted per element and copied into a new list at once.
        protected override SRoleDimensionPermissions ToSerializationModelWhenNotNull(IModelRoleDimensionPermissions domainModel)
        {
            return new SRoleDimensionPermissions
            {
                CubeDimensionId = (string) domainModel.CubeDimensionId,
                Attribute = attributeInfoConverter.ToSerializationModel(domainModel.Attribute),
                FriendlyName = domainModel.FriendlyName,
                FilterMeasures = domainModel.FilterMeasures,
                FilterMembers = domainModel.FilterMembers.Select(f => filterMemberConverter.ToSerializationModel(f)).ToList()
            };
        }

        // Rebuilds CubeDimensionId from its string. Filter members are converted and materialized
        // with ToList before construction, so the domain object gets a filled list rather than a
        // deferred query.
        protected override IModelRoleDimensionPermissions ToDomainModelWhenNotNull(SRoleDimensionPermissions serializationModel)
        {
            return new ModelRoleDimensionPermissions(
                new CubeDimensionId(serializationModel.CubeDimensionId),
                attributeInfoConverter.ToDomainModel(serializationModel.Attribute),
                serializationModel.FriendlyName,
                serializationModel.FilterMeasures,
                serializationModel.FilterMembers.Select(f => filterMemberConverter.ToDomainModel(f)).ToList());
        }
    }
}
