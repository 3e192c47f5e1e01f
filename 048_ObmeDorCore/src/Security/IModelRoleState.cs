/*
 * The stored form of a model role, with IModelRole's member and resolved-member operations plus
 * ClearResolvedMembers and RegenerateId. It carries a domain id and holds warehouse options and
 * permissions as state types, which the hydraters in this namespace turn into live objects.
 */
using ObmeDor.Core.DomainModel;
using System;
using System.Collections.Generic;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleState : IDomainState, IHasDomainId
	{
		bool IsEnabled { get; set; }
		bool AllMemberAccess { get; set; }

		IReadOnlyList<ModelRoleMember> Members { get; }
		void AddMember(ModelRoleMember modelRoleMember);
		void RemoveMember(Guid memberId);

		ResolvedModelRoleMembers? ResolvedMembers { get; }
		DateTime? LastUpdatedTime { get; }
		bool ChangedSinceLastUpdate { get; }
		ProviderId LastUsedProvider { get; }
		void UpdateResolvedMembers(ResolvedModelRoleMembers resolvedMembers);
		void ClearResolvedMembers();

		void RegenerateId();
		IModelRoleWarehouseOptionsState WarehouseOptions { get; }
		IModelRoleModelPermissionsState Permissions { get; }
	}
}
