/*
 * Exposes an MVC action that detects the server and database of the configured Dynamics AX data
 * source and returns them as JSON. Failures are not thrown to the caller. They come back in the
 * result's ErrorMessage: data-source failures are wrapped in the localized business-connector
 * text, and any other exception passes through with its own message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Serilog;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Controllers
{
    [Lock(LockType.Table)]
    [ResourceController]
    public class DynamicsAxSourceConnectionDetailsController : Controller
    {
        private readonly ISourceConnectionInfoDetector _connectionInfoDetector;
        private readonly IConfiguredDataSource _dataSource;

        public DynamicsAxSourceConnectionDetailsController(ISourceConnectionInfoDetector connectionInfoDetector,
            IConfiguredDataSource dataSource)
        {
            _connectionInfoDetector = connectionInfoDetector;
            _dataSource = dataSource;
        }

        public async Task<JsonNetResult<DetectConnectionInfoResult>> DetectAndSetAxSourceConnectionDetails()
        {
            // Passes CancellationToken.None, so detection cannot be cancelled through this action.
            return JsonNetResult.Create(await DetectSourceConnectionInfo(CancellationToken.None));
        }

        private async Task<DetectConnectionInfoResult> DetectSourceConnectionInfo(CancellationToken cancellationToken)
        {
            try
            {
                var detectedDatabaseConnectionInfo = await _connectionInfoDetector.DetectSourceConnectionInfo(_dataSource, cancellationToken);
                return new DetectConnectionInfoResult
                {
                    Server = detectedDatabaseConnectionInfo.Server,
                    Database = detectedDatabaseConnectionInfo.Database
                };
            }
            catch (DataSourceException e)
            {
                // This clause must come before the general Exception handler, as C# requires. It
                // inserts the exception message into the business-connector failure text.
                return new DetectConnectionInfoResult
                {
                    ErrorMessage = DynamicsAxSmartText.BusinessConnectorConnectionFailed.FormatWith(e.Message)
                };
            }
            catch (Exception e)
            {
                // Any other failure is reported with its raw message and no extra text.
                return new DetectConnectionInfoResult {ErrorMessage = e.Message};
            }
        }
    }

    /// <summary>
    /// The controller fills either Server and Database, or only ErrorMessage, and never both.
    /// </summary>
    public class DetectConnectionInfoResult
    {
        public string Server { get; set; }
        public string Database { get; set; }
        public string ErrorMessage { get; set; }
    }
}
