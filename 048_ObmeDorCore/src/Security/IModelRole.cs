/*
 * Describes a model role: its id, name, flags, members, warehouse options and permissions. Members
 * are edited one at a time, and removal is by member id. Resolved members are replaced as a whole
 * through UpdateResolvedMembers, alongside the last-update time, the change flag and the last used
 * provider.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security
{
	public interface IModelRole
	{
		Guid Id { get; }
		string Name { get; set; }
		string Description { get; set; }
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

		IModelRoleWarehouseOptions WarehouseOptions { get; }
		IModelRoleModelPermissions Permissions { get; }
	}
}
