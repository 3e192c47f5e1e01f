using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.CustomCapability;

namespace Pelvazo.DataSource.Sage300.Api
{
    /// <summary>
    /// Defines methods and properties for composing scripts for Sage 300 dimensions
    /// </summary>
    public interface ISage300DimensionsProxy
    {
        /// <summary>
        /// Gets the configured financial dimensions
        /// </summary>
        /// <param name="settings">A collection of settings</param>
        /// <param name="cancellationToken">Observes if the running task should be cancelled. The default is <see cref="CancellationToken.None" />.</param>
        /// <returns>A task object which may or may not contain a list of the  financial dimensions hosted in the source database.</returns>
        [CapabilityProcedure("ISage300DimensionsProxyGetFinancialDimensions")]
        Task<IEnumerable<Sage300FinancialDimension>> GetFinancialDimensions(DataSourceSettingCollection settings, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the configured inventory dimensions
        /// </summary>
        /// <param name="settings">A collection of settings</param>
        /// <param name="cancellationToken">Observes if the running task should be cancelled. The default is <see cref="CancellationToken.None"/>.</param>
        /// <returns>A task object which may or may not contain a list of all items that are of the inventory dimension type.</returns>
        [CapabilityProcedure("ISage300DimensionsProxyGetInventoryDimensions")]
        Task<IEnumerable<Sage300InventoryDimension>> GetInventoryDimensions(DataSourceSettingCollection settings, CancellationToken cancellationToken);
    }
}
