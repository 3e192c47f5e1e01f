/*
 * Supplies session authenticators for WAMP clients connecting to data gateway realms. Every
 * session may authenticate with the shared data-gateway-consumer token. When the gateway named by
 * the realm exists, the gateway's own token is also accepted, under the DataGateway role and
 * DataGatewayAuthorizer.
 */
using Autofac.AttributeExtensions;
 using Serilog;
 using Pelvazo.DataGateway.Api;
 using ObmeDor.Core.Source;
 using Pelvazo.Primitives;
 using Pelvazo.Web.Core;
 using Pelvazo.Wamp.Authentication;
 
 namespace ObmeDor.UI.DataGateways.Proxies;
 
 [SingleInstance(AsImplementedInterfaces = false)]
 public class DataGatewayAuthenticatorProvider : ISessionAuthenticatorProvider
 {
     private readonly IWampRouterAuthenticationTokens _routerAuthenticationToken;
     private readonly IGlobalDataGatewayRepository _gatewayRepository;
     private readonly ILogger _logger;
 
     public DataGatewayAuthenticatorProvider(
         IWampRouterAuthenticationTokens routerAuthenticationToken,
         IGlobalDataGatewayRepository gatewayRepository,
         ILogger logger)
     {
         _routerAuthenticationToken = routerAuthenticationToken;
         _gatewayRepository = gatewayRepository;
         _logger = logger;
     }
 
     /// <summary>
     /// Only realms that DataGatewayRealm recognises are handled by this provider.
     /// </summary>
     public bool SupportsRealm(string realm) => 
         DataGatewayRealm.IsDataGatewayRealm(realm);
 
     public ISessionAuthenticator Create(IClientDetails client)
     {
         // Clients that cannot do token authentication are refused before any lookup.
         if(!client.SupportsTokenAuthentication)
             throw new AuthenticationException("No authentication token provided");
         
         var consuemerAuthdetails = new List<AuthenticationDetails> { new(
             _routerAuthenticationToken.DataGatewayConsumer,
             new PermissiveAuthorizer(),
             AuthenticationRoles.DataGatewayConsumer) 
         };
         // The gateway id is taken from the realm name. The repository lookup is global, not
         // scoped to an organization.
         var gatewayId = new DataGatewayId(DataGatewayRealm.GetGatewayIdFromRealm(client.Realm));
         var dataGateway = _gatewayRepository.Get(gatewayId, CancellationToken.None);
         // If the gateway is not found, only the consumer token is accepted, so no session on that
         // realm can take the DataGateway role.
         if (dataGateway != null)
         {
             consuemerAuthdetails.Add(
                 new(
                     dataGateway.Token,
                     new DataGatewayAuthorizer(),
                     AuthenticationRoles.DataGateway)
                 );
         }
         else
         {
             _logger.Warning("Could not find data gateway with {GatewayId}", gatewayId.Value);
         }
         return new MultipleTokenAuthenticator(consuemerAuthdetails);
     }
 }
