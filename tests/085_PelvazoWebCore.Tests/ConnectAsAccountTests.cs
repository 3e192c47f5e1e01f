/*
 * Checks that ConnectionDetailsAdapter.UpdateConnectionDetails turns the connect-as radio value
 * posted by the connection form into the AnalysisServicesLoginType it stores on a details object.
 * One in-memory store is updated twice in a row. Each call must overwrite ConnectAsAccount from
 * the posted value alone.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.DataSource;
using Pelvazo.Web.Core.Resources.DataSource;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class ConnectAsAccountTests
    {
        /// <summary>
        /// Plain property bag implementing IAnalysisServicesConnectionDetailsStore, so the
        /// adapter's writes can be read straight back; the test reads only ConnectAsAccount.
        /// </summary>
        private class ConnectionDetails : IAnalysisServicesConnectionDetailsStore
        {
            public string Server { get; set; }
            public AnalysisServicesLoginType ConnectAsAccount { get; set; }
            public Pelvazo.Security.IImpersonationCredentials ImpersonationCredentials { get; } = new Pelvazo.Security.TransientImpersonationCredentials();
            public bool RunQueryAsCurrentUser { get; set; }
            public int Timeout { get; set; }
            public bool CacheQueryResults { get; set; }
            public string DefaultCatalog { get; set; }
            public StorageEngine StorageEngine { get; set; }
            public ServerEdition ServerEdition { get; set; }
            public bool ShowHiddenObjects { get; set; }
        }

        [Fact]
        public void The_azure_choices_of_the_connection_form_are_saved_as_the_oauth_logins_they_are_shown_for()
        {
            var details = new ConnectionDetails { ConnectAsAccount = AnalysisServicesLoginType.OAuthInteractive };
            var adapter = new ConnectionDetailsAdapter(new ApplicationPoolUser());

            // The store already holds OAuthInteractive, so this post only checks that the choice
            // survives the ToClientModel round trip unchanged.
            adapter.UpdateConnectionDetails(details, new ClientConnectionSettingsModel { Server = "asazure://westeurope.asazure.windows.net/sales", ConnectAsRadioValue = AnalysisServicesLoginType.OAuthInteractive.ToClientModel() });
            Assert.Equal(AnalysisServicesLoginType.OAuthInteractive, details.ConnectAsAccount);

            // The second post must replace the stored OAuthInteractive: the AzureUserPassword
            // radio value is expected to be saved as OAuthUsernamePassword.
            adapter.UpdateConnectionDetails(details, new ClientConnectionSettingsModel { Server = "asazure://westeurope.asazure.windows.net/sales", ConnectAsRadioValue = ConnectAsAccount.AzureUserPassword });
            Assert.Equal(AnalysisServicesLoginType.OAuthUsernamePassword, details.ConnectAsAccount);
        }
    }
}
