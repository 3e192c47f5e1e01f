/*
 * Declares two capability procedures. Each takes data source settings and a cancellation token,
 * and returns either SageX3 dimensions or table links.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.CustomCapability;
using Pelvazo.DataSource.SageX3.Api.Dto;

namespace Pelvazo.DataSource.SageX3.Api.Capabilities
{
    public interface ISageX3DimensionsProxy
    {
        /// <summary>
        /// Each procedure name joins the interface name to the method name, giving
        /// ISageX3DimensionsProxyGetAvailableDimensions here, so renaming either one changes the
        /// name.
        /// </summary>
        [CapabilityProcedure(nameof(ISageX3DimensionsProxy) + nameof(GetAvailableDimensions))]
        Task<IEnumerable<SageX3Dimension>> GetAvailableDimensions(DataSourceSettingCollection settings, CancellationToken cancellationToken);
        
        [CapabilityProcedure(nameof(ISageX3DimensionsProxy) + nameof(DimensionTableLinks))]
        Task<IEnumerable<TableLink>> DimensionTableLinks(DataSourceSettingCollection settings, CancellationToken cancellationToken);
    }
}
