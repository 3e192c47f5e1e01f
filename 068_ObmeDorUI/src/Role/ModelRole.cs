/*
 * Presents a model role as a domain object over a role resource. Name and description come from
 * the resource's localizable fields, while the enabled flags, members, resolved members and update
 * tracking read and write the resource's Data state. Permissions and warehouse options are not
 * stored here: each read builds them from the raw state through the injected hydraters. Member
 * changes and resolved-member updates are handed straight to the state, so this class keeps no
 * role data of its own.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Role
{
    public class ModelRole : IModelRole, IModelRoleNameProvider
    {
        private readonly IModelRoleResource resource;
        private readonly IModelRoleModelPermissionsHydrater _modelPermissionsHydrater;
        private readonly IModelRoleWarehouseOptionsHydrater _warehouseOptionsHydrater;
        private readonly ObmeDor.Core.DomainModel.IPipelineReferenceFactory _pipelineReferenceFactory;


        public ModelRole(IModelRoleResource state, IModelRoleModelPermissionsHydrater modelPermissionsHydrater, IModelRoleWarehouseOptionsHydrater warehouseOptionsHydrater, ObmeDor.Core.DomainModel.IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.resource = state;
            this._modelPermissionsHydrater = modelPermissionsHydrater;
            this._warehouseOptionsHydrater = warehouseOptionsHydrater;
            this._pipelineReferenceFactory = pipelineReferenceFactory;
        }

        /// <summary>
        /// Expression-bodied, so every state-backed member fetches the resource's Data afresh on
        /// each access instead of caching it.
        /// </summary>
        private IModelRoleState State => this.resource.Data;
        /// <summary>
        /// The explicit cast fails at run time when the stored Id holds no Guid value.
        /// </summary>
        public Guid Id => (Guid)State.Id;
        public string Name
        {
            // Only the default-culture text of the localizable name is read or written here;
            // Description works the same way.
            get => this.resource.Name.DefaultCultureValue;
            set => this.resource.Name.SetDefaultCultureValue(value);
        }
        public string Description
        {
            get => this.resource.Description.DefaultCultureValue;
            set => this.resource.Description.SetDefaultCultureValue(value);
        }
        public bool IsEnabled
        {
            get => State.IsEnabled;
            set => State.IsEnabled = value;
        }
        public bool AllMemberAccess
        {
            get => State.AllMemberAccess;
            set => State.AllMemberAccess = value;
        }
        public IReadOnlyList<ModelRoleMember> Members => State.Members;
        public void AddMember(ModelRoleMember modelRoleMember)
        {
            State.AddMember(modelRoleMember);
        }
        public void RemoveMember(Guid memberId)
        {
            State.RemoveMember(memberId);
        }
        public ResolvedModelRoleMembers ResolvedMembers => State.ResolvedMembers;
        public DateTime? LastUpdatedTime => State.LastUpdatedTime;
        public bool ChangedSinceLastUpdate => State.ChangedSinceLastUpdate;
        public ProviderId LastUsedProvider => State.LastUsedProvider;
        /// <summary>
        /// The hydrater is called on every read, combining the raw permission state with the
        /// pipeline reference factory.
        /// </summary>
        public IModelRoleModelPermissions Permissions => this._modelPermissionsHydrater.Hydrate(State.Permissions, this._pipelineReferenceFactory);
        public void UpdateResolvedMembers(ResolvedModelRoleMembers resolvedMembers)
        {
            this.State.UpdateResolvedMembers(resolvedMembers);
        }

        /// <summary>
        /// Passes this role itself to the hydrater along with the raw warehouse options, and like
        /// Permissions it is hydrated again on each read.
        /// </summary>
        public IModelRoleWarehouseOptions WarehouseOptions => this._warehouseOptionsHydrater.Hydrate(this.State.WarehouseOptions, this);
    }
}
