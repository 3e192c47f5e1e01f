using System.Threading;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource
{
    public partial class ConfiguredDataSource
    {
        /// <summary>
        /// The settings a token's stored ones are compared with: the data source's current settings, the same
        /// collection OAuthTokensResourceUpdater stores with the tokens when they are granted.
        /// </summary>
        private IDataSourceSettingCollection ComputeOAuthSettings(CancellationToken cancellationToken) => this.Settings;
    }
}
