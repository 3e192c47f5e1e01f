/*
 * Asks the router's management meta API to kill sessions on the realm regardless of auth role,
 * using the wamp.close.killed reason and the given details.
 */
using System;
using System.Threading.Tasks;
using Pelvazo.Collections;
using WampSharp.V2.Client;
using WampSharp.V2.MetaApi;

namespace Pelvazo.Wamp
{
    public class RealmSessionManagementService : IRealmSessionManagementService
    {
        public async Task CloseOtherSessionsOnRealm(IWampRealmProxy realmProxy, string details)
        {
            await realmProxy.GetManagementServiceProxy()
                .KillAllAsync("wamp.close.killed", details)
                .ConfigureAwait(false);
        }
    }
}
