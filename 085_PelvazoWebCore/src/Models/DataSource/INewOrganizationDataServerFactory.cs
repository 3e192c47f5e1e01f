/*
 * From a new data server config it creates the resource or tests connections; flags report cube
 * server and warehouse support and licensing.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources.DataSource;

namespace Pelvazo.Web.Core.Models.DataSource
{
    public interface INewOrganizationDataServerFactory
    {
        Resource CreateDataServerResource(NewDataServerConfig config);

        Task<TestConnectionsResult> TestConnection(NewDataServerConfig config);
        
        bool SupportsCubeServer { get; }
        
        bool SupportsWarehouse { get; }

        bool IsLicensed { get; }
    }
}
