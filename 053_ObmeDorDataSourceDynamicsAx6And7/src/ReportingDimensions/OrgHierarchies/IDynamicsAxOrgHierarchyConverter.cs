/*
 * Declares the mapping from an API org-hierarchy serialization model to this namespace's
 * DynamicsAxOrgHierarchy type.
 */
using Pelvazo.DataSource.DynamicsAx.Api.Dto;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface IDynamicsAxOrgHierarchyConverter
    {
        DynamicsAxOrgHierarchy FromSerializationModel(Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAxOrgHierarchy serializationModel);
    }
}
