using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.CustomCapability;
using Pelvazo.DataSource.DynamicsBCCloud.Api.Dto;

namespace Pelvazo.DataSource.DynamicsBCCloud.Api.Capabilities
{
    /// <summary>
    /// Remote call that returns every dimension table mapping of the configured source.
    /// </summary>
    public interface IDynamicsBcCloudDimensionTableMappingsProxy
    {
        [CapabilityProcedure("IDynamicsBcCloudDimensionTableMappingsProxyGetAllMappings")]
        Task<IEnumerable<DynamicsBcCloudTableMapping>> GetAllMappings(DataSourceSettingCollection settings, CancellationToken cancellationToken);
    }
}
