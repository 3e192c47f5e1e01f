/*
 * Creates diagnosis containers scoped to what is being checked: a set list, a query or a
 * calculated member against a connection, or resources against a cube definition alone.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query.Diagnosis
{
    public interface IQueryDiagnosisContainerFactory
    {
        IQueryDiagnosisContainer ForSetList(SetList setList, ICubeConnectionInfo connectionInfo);

        /// <summary>
        /// forPercolatingDynamicDimensionality is false unless the caller passes true.
        /// </summary>
        IQueryDiagnosisContainer ForQuery(IMdxQuery query, ICubeConnectionInfo connectionInfo, bool forPercolatingDynamicDimensionality = false);

        IQueryDiagnosisContainer ForResourceValidation(ICubeDefinition cubeDef);
        
        IQueryDiagnosisContainer ForPelvazoCalculatedMember(PelvazoCalculatedMember pelvazoCalculatedMember, ICubeConnectionInfo connectionInfo);
    }
}
