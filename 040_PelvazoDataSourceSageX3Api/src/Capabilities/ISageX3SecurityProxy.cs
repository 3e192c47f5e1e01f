/*
 * Declares one capability procedure that answers a yes/no question from data source settings. Its
 * name, ISageX3SecurityProxyIsEnabled, joins the interface and method names.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.CustomCapability;

namespace Pelvazo.DataSource.SageX3.Api.Capabilities
{
    public interface ISageX3SecurityProxy
    {
        [CapabilityProcedure(nameof(ISageX3SecurityProxy) + nameof(IsEnabled))]
        Task<bool> IsEnabled(DataSourceSettingCollection settings, CancellationToken cancellationToken);
    }
}
