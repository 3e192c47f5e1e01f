/*
 * Sets up the initial data server. It reports cube server and warehouse support and supplies a
 * default NewDataServerConfig, which can be tested asynchronously. CreateInitialDataServer then
 * builds the data server for an Organization.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Resources.DataSource;

namespace GarmeFen.Portal.Helpers.Admin;

public interface IDataServerInitializer
{
    bool IsCubeServerSupported { get; }
    bool IsWarehouseSupported { get; }

    NewDataServerConfig DefaultDataServerConfig();
    Task<TestConnectionsResult> TestDataServerConnection(NewDataServerConfig config);
    void CreateInitialDataServer(NewDataServerConfig initialDataServerConfig, Organization organization);
}
