/*
 * Capability contract returning the dimensions, each a code and a name, for the given data source
 * settings; its attribute supplies the procedure name.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.CustomCapability;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.DynamicsNav.Api.Dto;

namespace Pelvazo.DataSource.DynamicsNav.Api.ReportingDimensions.FinancialDimensions
{
    public interface IDynamicsNavDimensionsProxy
    {
        [CapabilityProcedure("IDynamicsNavDimensionsProxyGetDimensions")]
        Task<IEnumerable<DynamicsNavDimension>> GetDimensions(DataSourceSettingCollection settings, CancellationToken cancellationToken);
    }
}
