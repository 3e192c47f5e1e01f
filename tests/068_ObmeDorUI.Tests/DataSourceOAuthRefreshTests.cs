/*
 * Checks DataSourceClientOAuthRefresher for a data source with no data gateway. It builds a
 * refresh request from the stored refresh token and hands that request to the local token
 * refresher. It returns the new access token and expiry, keeping the stored refresh token when the
 * response carries none.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Resources;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Common.OAuth;
using Serilog.Core;
using Xunit;
using RefreshToken = GarmeFen.Core.OAuthTokens.RefreshToken;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.UI.Tests
{
    public class DataSourceOAuthRefreshTests
    {
        // A data source reached without a data gateway refreshes its OAuth tokens in the portal's process; when the
        // provider sends no new refresh token the stored one is kept for the next refresh.
        [Fact]
        public async Task A_local_data_source_refreshes_its_tokens_locally_and_keeps_the_stored_refresh_token()
        {
            // DataGatewayId is None, which marks the data source as local in this test.
            var state = Mock.Of<IDataSourceState>(s => s.DataGatewayId == Maybe.None<DataGatewayId>());
            var resource = Mock.Of<IDataSourceResource>(r => r.Data == state);
            var connectionInfo = new OAuthDatasourceConnectionInfo(new OAuthTokenContext(resource, null), Mock.Of<IDataSourceSupportsDataGatewaysJudge>());
            var settings = new DataSourceSettingCollection();
            var request = new RefreshRequest();
            var requests = new Mock<IBuildOAuthTokenRequestsClient>();
            requests.Setup(r => r.BuildRefreshRequest(connectionInfo, settings, "stored-refresh", It.IsAny<TimeSpan>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(request);
            var refresher = new Mock<IOAuthTokenRefresher>();
            refresher.Setup(r => r.Refresh(request, It.IsAny<CancellationToken>()))
                .ReturnsAsync(new OAuthTokens { AccessToken = "new-access", AccessTokenExpiresInSeconds = 3600 });

            // The remote refresh client is a strict mock with no setups, so any call to it would
            // throw; a passing test therefore shows the refresh never took the remote path.
            var tokens = await new DataSourceClientOAuthRefresher(refresher.Object, requests.Object,
                    new Mock<IRefreshOAuthAccessTokenClient>(MockBehavior.Strict).Object, Logger.None, new DataSourceRefreshTokenValidator(Logger.None))
                .GetRefreshedTokens(connectionInfo, settings, new RefreshToken("stored-refresh"), CancellationToken.None);

            Assert.Equal("new-access", (string)tokens.AccessToken);
            Assert.Equal(3600u, tokens.AccessTokenExpiresInSeconds);
            Assert.Equal("stored-refresh", (string)tokens.RefreshToken);
        }
    }
}
