/*
 * Supplies one token string for each WAMP router role: service bus, data gateway consumer, data
 * source consumer, logging callee and logging caller.
 */
namespace Pelvazo.Web.Core
{
    public interface IWampRouterAuthenticationTokens
    {
        string ServiceBusAuthentication { get; }        
        string DataGatewayConsumer { get; }
        string DataSourceConsumer { get; }
        string LoggingCallee { get; }
        string LoggingCaller { get; }
    }
}
