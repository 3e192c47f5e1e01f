/*
 * Asks the router, through the WAMP management meta API, to kill the sessions on the realm whose
 * auth role matches the role given at construction, using the wamp.close.killed reason and the
 * caller's details.
 */
using System.Threading.Tasks;
using WampSharp.V2.Client;
using WampSharp.V2.MetaApi;

namespace Pelvazo.Wamp
{
    public class AuthRoleRealmSessionManagementService : IRealmSessionManagementService
    {
        private readonly string _authRole;

        public AuthRoleRealmSessionManagementService(string authRole)
        {
            _authRole = authRole;
        }

        public async Task CloseOtherSessionsOnRealm(IWampRealmProxy realmProxy, string details)
        {
            await realmProxy
                .GetManagementServiceProxy()
                .KillByAuthRoleAsync(_authRole, "wamp.close.killed", details)
                .ConfigureAwait(false);
        }

    }
}
