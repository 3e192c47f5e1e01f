/*
 * Asynchronously tests a MicrosoftModelServerResource and yields a TestConnectionsResult, which
 * callers must await.
 */
using System.Threading.Tasks;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Resources.DataSource;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IModelServerConnectionTester
    {
        Task<TestConnectionsResult> TestConnection(MicrosoftModelServerResource microsoftModelServerResource);
    }
}
