/*
 * Decides whether a WAMP error means the data gateway connection is lost, by comparing the error
 * URI of either exception type against three fixed WAMP error URIs.
 * DataGatewayWampExceptionHandler uses the result to raise DataGatewayConnectionLostException.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using Pelvazo.Wamp;
    using WampSharp.V2.Core.Contracts;

    public static class GatewayExceptionTypes
    {
        public static bool IsGatewayConnectionError(VerboseWampException ex)
        {
            return IsGatewayConnectionErrorUri(ex.ErrorUri);
        }

        public static bool IsGatewayConnectionError(WampException ex)
        {
            return IsGatewayConnectionErrorUri(ex.ErrorUri);
        }

        private static bool IsGatewayConnectionErrorUri(string uri)
        {
            // The comparison is exact and case-sensitive. A null or unlisted URI gives false.
            return 
                uri == "wamp.error.no_such_procedure"
                || uri == "wamp.error.callee_unregistered"
                || uri == "wamp.error.no_such_registration";
        }
    }
}
