/*
 * Role names that can be assigned to sessions as their authentication role. After a token matches,
 * a session's role is sent to the client in its welcome details.
 */
namespace Pelvazo.Wamp.Authentication
{
  public static class AuthenticationRoles
  {
    public static readonly string Default = "default";
    
    public static readonly string DataGateway = "Gateway";
    public static readonly string DataGatewayConsumer = "GatewayConsumer";
    public static readonly string DataSource = "DataSource";
    public static readonly string DataSourceConsumer = "DataSourceConsumer";

    public static readonly string ServiceBus = "ServiceBus";

    public static readonly string LoggingCallee = "callee";
    public static readonly string LoggingCaller = "caller";
  }
}
