/*
 * Decorator that runs another session management service and logs any exception it throws instead
 * of propagating it, so a failed session cleanup does not fail the caller.
 */
using System.Threading.Tasks;
using Serilog;
using WampSharp.V2.Client;

namespace Pelvazo.Wamp
{
    public class ExceptionHandlingRealmSessionManagementService : IRealmSessionManagementService
    {
        private readonly IRealmSessionManagementService _inner;
        private readonly ILogger _logger;

        public ExceptionHandlingRealmSessionManagementService(IRealmSessionManagementService inner, ILogger logger)
        {
            _inner = inner;
            _logger = logger;
        }

        public async Task CloseOtherSessionsOnRealm(IWampRealmProxy realmProxy, string details)
        {
            try
            {
                // Awaited inside the try so that asynchronous failures are caught as well as
                // synchronous ones.
                await _inner.CloseOtherSessionsOnRealm(realmProxy, details)
                    .ConfigureAwait(false);
            }
            catch (System.Exception e)
            {
                // The close details are attached as a CloseReason log property for context.
                _logger
                    .ForContext("CloseReason", details)
                    .Warning(e, "An unexpected exception occurred while attempting to clear the sessions on the realm");
            }
        }
    }
}
