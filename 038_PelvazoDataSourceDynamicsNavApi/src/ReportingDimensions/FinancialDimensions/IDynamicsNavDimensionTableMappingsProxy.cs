/*
 * Capability contract returning every dimension table mapping for the given data source settings,
 * each with its mapping type, dimension table and entry tables; its attribute names the procedure.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.CustomCapability;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.DynamicsNav.Api.Dto;

namespace Pelvazo.DataSource.DynamicsNav.Api.ReportingDimensions.FinancialDimensions
{
    public interface IDynamicsNavDimensionTableMappingsProxy
    {
        [CapabilityProcedure("IDynamicsNavDimensionTableMappingsProxyGetAllMappings")]
        Task<IEnumerable<DynamicsNavTableMapping>> GetAllMappings(DataSourceSettingCollection settings, CancellationToken cancellationToken);
    }
}
