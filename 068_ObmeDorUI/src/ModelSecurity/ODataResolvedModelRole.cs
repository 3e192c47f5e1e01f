/*
 * Immutable holder for one resolved OData role: its name, its members and the pipeline table names
 * collected for it, all set once by the constructor.
 */
using System.Collections.Generic;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity;

public class ODataResolvedModelRole : IODataResolvedModelRole
{
    public ODataResolvedModelRole(string name, IODataResolvedModelRoleMembers members, IReadOnlyCollection<PipelineTableName> tableIds)
    {
        Name = name;
        Members = members;
        PipelineTables = tableIds;
    }

    public string Name { get; }

    public IODataResolvedModelRoleMembers Members { get; }

    public IReadOnlyCollection<PipelineTableName> PipelineTables { get; }
}
