/*
 * Converts a model role between its domain state and the SRole serialization model in both
 * directions. Nested parts are handed to four injected converters: members, resolved members,
 * permissions and warehouse options. Scalar fields are copied directly. Wrapped identifiers are
 * unwrapped to Guid or string on the way out and rebuilt as DomainObjectId and ProviderId on the
 * way in. The class keeps no state beyond those converter references.
 */
using System;
using System.Linq;

using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Autofac registers one shared instance, exposed only as IModelRoleConverter, so every
    /// consumer gets the same converter and its same four collaborators.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IModelRoleConverter) })]
    public class ModelRoleConverter : ReferenceTypeConverter<IModelRoleState, SRole>, IModelRoleConverter
    {
        // Injected once through the constructor and never reassigned afterwards, so one converter
        // per nested part serves every call.
        private IModelRoleMemberConverter modelRoleMemberConverter;
        private IResolvedModelRoleMembersConverter resolvedMembersConverter;
        private IModelRoleModelPermissionsConverter modelRoleModelPermissionsConverter;
        private IModelRoleWarehouseOptionsConverter warehouseOptionsConverter;

        public ModelRoleConverter(
            IModelRoleMemberConverter modelRoleMemberConverter, 
            IResolvedModelRoleMembersConverter resolvedMembersConverter, 
            IModelRoleModelPermissionsConverter modelRoleModelPermissionsConverter,
            IModelRoleWarehouseOptionsConverter warehouseOptionsConverter)
        {
            this.modelRoleMemberConverter = modelRoleMemberConverter;
            this.resolvedMembersConverter = resolvedMembersConverter;
            this.modelRoleModelPermissionsConverter = modelRoleModelPermissionsConverter;
            this.warehouseOptionsConverter = warehouseOptionsConverter;
        }

        // Builds SRole from the non-null domain state. Members are converted one by one and copied
        // into a list right away. Id and LastUsedProvider are explicitly cast from their wrapper
        // types to Guid and string.
        protected override SRole ToSerializationModelWhenNotNull(IModelRoleState domainModel)
        {
            var result = new SRole
            {
                Id = (Guid)domainModel.Id,
                IsEnabled = domainModel.IsEnabled,
                AllMemberAccess = domainModel.AllMemberAccess,
                Members = domainModel.Members.Select(m => modelRoleMemberConverter.ToSerializationModel(m)).ToList(),
                ResolvedMembers = resolvedMembersConverter.ToSerializationModel(domainModel.ResolvedMembers),
                LastUpdatedTime = domainModel.LastUpdatedTime,
                ChangedSinceLastUpdate = domainModel.ChangedSinceLastUpdate,
                LastUsedProvider = (string)domainModel.LastUsedProvider,
                Permissions = modelRoleModelPermissionsConverter.ToSerializationModel(domainModel.Permissions),
                WarehouseOptions = warehouseOptionsConverter.ToSerializationModel(domainModel.WarehouseOptions),
            };

            return result;
        }

        // Rebuilds the state by position, so the argument order must match the ModelRoleState
        // constructor. IsEnabled comes ninth here, not second as in the initializer above. The
        // Members Select is passed without ToList, so each member is converted only when that
        // sequence is enumerated.
        protected override IModelRoleState ToDomainModelWhenNotNull(SRole serializationModel)
        {
            return new ModelRoleState(
                new DomainObjectId(serializationModel.Id),
                serializationModel.AllMemberAccess,
                serializationModel.Members.Select(m => modelRoleMemberConverter.ToDomainModel(m)),
                resolvedMembersConverter.ToDomainModel(serializationModel.ResolvedMembers),
                serializationModel.LastUpdatedTime,
                serializationModel.ChangedSinceLastUpdate,
                new ProviderId(serializationModel.LastUsedProvider),
                modelRoleModelPermissionsConverter.ToDomainModel(serializationModel.Permissions),
                serializationModel.IsEnabled,
                warehouseOptionsConverter.ToDomainModel(serializationModel.WarehouseOptions));
        }
    }
}
