using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.CustomCapability;
using Pelvazo.DataSource.DynamicsBCCloud.Api.Dto;

namespace Pelvazo.DataSource.DynamicsBCCloud.Api.Capabilities
{
    /// <summary>
    /// Remote call that returns the dimensions defined in the configured Business Central company.
    /// </summary>
    public interface IDynamicsBcCloudDimensionsProxy
    {
        [CapabilityProcedure("IDynamicsBcCloudDimensionsProxyGetDimensions")]
        Task<IEnumerable<DynamicsBcCloudDimension>> GetDimensions(DataSourceSettingCollection settings, CancellationToken cancellationToken);
    }
}
