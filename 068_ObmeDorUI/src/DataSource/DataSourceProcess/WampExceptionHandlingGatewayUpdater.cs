/*
 * Decorates a gateway updater so that WAMP failures from scheduling an update are filtered,
 * translated or logged. Each call first goes through the deserializing exception handler.
 * VerboseWampException and PelvazoWampException that leave the handler are then sorted: one case
 * is swallowed, connection-related errors become DataGatewayConnectionLostException, and the rest
 * are logged and rethrown unchanged.
 */
using System;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.DataGateway.Api;
using ObmeDor.Core.DomainModel.Processing;
using Pelvazo.Wamp;

namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    public class WampExceptionHandlingGatewayUpdater : IGatewayUpdater
    {
        private readonly IGatewayUpdater _nextVersionGatewayPopulator;
        private readonly IDeserializingExceptionHandler _exceptionHandler;
        private readonly ILogger _logger;

        public WampExceptionHandlingGatewayUpdater(IGatewayUpdater nextVersionGatewayPopulator,
            IDeserializingExceptionHandler exceptionHandler, ILogger logger)
        {
            this._nextVersionGatewayPopulator = nextVersionGatewayPopulator;
            _exceptionHandler = exceptionHandler;
            _logger = logger;
        }

        public Task ScheduleUpdate(byte[] newGatewayDirectory)
        {
            return HandleExceptions(() => this._nextVersionGatewayPopulator.ScheduleUpdate(newGatewayDirectory));
        }

        private async Task HandleExceptions(Func<Task> action)
        {
            try
            {
                await _exceptionHandler.HandleWampCall(action).ConfigureAwait(false);
            }
            catch (VerboseWampException ex)
            {
                // This check must stay ahead of IsGatewayConnectionError, which also matches
                // no_such_procedure. When the assembly holding IDataSourceProcessManager has major
                // version 8, the missing procedure is ignored and the task completes without
                // error.
                if (ex.ErrorUri == "wamp.error.no_such_procedure" && typeof(IDataSourceProcessManager).Assembly.GetName().Version.Major == 8)
                {
                    return;
                }

                if (IsGatewayConnectionError(ex))
                {
                    throw new DataGatewayConnectionLostException(ex);
                }

                // Remaining verbose WAMP errors are logged at Debug with their URI, arguments,
                // details and keywords as structured properties. The bare throw then rethrows them
                // with their original stack trace.
                _logger.Debug(ex,
                    "Wamp Exception {WampErrorUri}: {@WampArgs}. Additional Details: {@WampDetails}. Keywords: {@WampArgumentKeywords}",
                    ex.ErrorUri, ex.Args, ex.Details, ex.Keywords);

                throw;
            }
            catch (PelvazoWampException ex)
            {
                _logger.Information(ex, "Gateway Exception: {Message}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Lists the three WAMP error URIs that this class treats as a lost gateway connection.
        /// </summary>
        private static bool IsGatewayConnectionError(VerboseWampException ex)
        {
            return ex.ErrorUri == "wamp.error.no_such_procedure" ||
                   ex.ErrorUri == "wamp.error.callee_unregistered" ||
                   ex.ErrorUri == "wamp.error.no_such_registration";
        }
    }
}
