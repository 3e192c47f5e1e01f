/*
 * Tests the connection to an Analysis Services server described by a model server resource.
 */
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Resources.DataSource;

namespace ObmeDor.UI.Controllers.Helper {
    public interface IAnalysisServicesCubeServerConnectionTester {
        AnalysisServicesTestConnectionResult TestConnection(MicrosoftModelServerResource modelServerResource);
    }
}
