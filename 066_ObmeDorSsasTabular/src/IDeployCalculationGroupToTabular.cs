using System.Collections.Generic;
using ObmeDor.Ssas.Common;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Deploys the user's calculated members to an existing tabular database as a calculation group.
    /// </summary>
    public interface IDeployCalculationGroupToTabular
    {
        void Deploy(IEnumerable<PelvazoCalculatedMember> members, IAnalysisServicesServerConnectionInfo connectionInfo, string databaseName);
    }
}
