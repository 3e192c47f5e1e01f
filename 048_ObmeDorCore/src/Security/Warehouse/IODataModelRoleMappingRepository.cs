/*
 * Stores OData role mappings. SetPublishedRole records a role's id, name, members and pipeline
 * tables, GetAll reads the mappings back under cancellation, and RemoveAll clears them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security.Warehouse
{
	public interface IODataModelRoleMappingRepository
	{
		void SetPublishedRole(Guid roleId, string roleName, IODataResolvedModelRoleMembers users, IReadOnlyCollection<PipelineTableName> pipelines);
		IEnumerable<ModelRoleMapping> GetAll(CancellationToken cancellationToken);
		void RemoveAll();
	}
}
