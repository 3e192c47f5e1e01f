/*
 * Synchronously tests a configured model server's connection and returns a TestConnectionResult.
 */
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Resources.DataSource;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IWarehouseServerConnectionTester
    {
        TestConnectionResult TestConnection(IConfiguredModelServer modelServer);
    }
}
