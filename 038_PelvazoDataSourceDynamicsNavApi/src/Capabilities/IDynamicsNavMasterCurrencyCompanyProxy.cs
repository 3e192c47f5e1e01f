/*
 * Capability contract fetching the master currency company as a string from the given data source
 * settings, under the procedure name its attribute gives.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.CustomCapability;
using Pelvazo.DataSource.Api.Common.Dto;

namespace Pelvazo.DataSource.DynamicsNav.Api.Capabilities
{
    public interface IDynamicsNavMasterCurrencyCompanyProxy
    {
        [CapabilityProcedure("IDynamicsNavMasterCurrencyCompanyProxyGetMasterCurrencyCompany")]
        Task<string> GetMasterCurrencyCompany(DataSourceSettingCollection settings, CancellationToken cancellationToken);
    }
}
