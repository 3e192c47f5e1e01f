/*
 * A resolved OData role: its name, its resolved members and its pipeline tables.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Security
{
	public interface IODataResolvedModelRole
	{
		string Name { get; }
		IODataResolvedModelRoleMembers Members { get; }
		IReadOnlyCollection<PipelineTableName> PipelineTables { get; }
	}
}
