// Part of the WampSharp stand-in (not served here): the router's session management procedures, with
// which a client ends other sessions of its realm (all of them, or those of one authentication role).
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;
using WampSharp.V2.Core.Listener;
using WampSharp.V2.Realm;
using WampSharp.V2.Rpc;

namespace WampSharp.V2.MetaApi
{
    public interface IWampSessionManagementServiceProxy
    {
        /// <summary>Ends every other session of the realm, telling them the reason and message.</summary>
        [WampProcedure(WampSessionManagementProcedures.KillAll)]
        Task KillAllAsync(string reason, string message);

        /// <summary>Ends every other session of the realm that authenticated with the role.</summary>
        [WampProcedure(WampSessionManagementProcedures.KillByAuthRole)]
        Task KillByAuthRoleAsync(string authRole, string reason, string message);
    }

    public static class WampSessionManagementProcedures
    {
        public const string KillAll = "wamp.session.kill_all";
        public const string KillByAuthRole = "wamp.session.kill_by_authrole";
    }

    public static class WampSessionManagementExtensions
    {
        /// <summary>Calls the session management procedures of the realm (see <see cref="HostSessionManagementService"/>).</summary>
        public static IWampSessionManagementServiceProxy GetManagementServiceProxy(this IWampRealmProxy realmProxy) =>
            realmProxy.Services.GetCalleeProxy<IWampSessionManagementServiceProxy>();

        /// <summary>
        /// Offers the session management procedures in the realm until the result is disposed. A caller
        /// still needs its authorizer's leave to call them.
        /// </summary>
        public static IDisposable HostSessionManagementService(this IWampHostedRealm hostedRealm)
        {
            var realm = (WampRealm)hostedRealm;
            var killAll = realm.RegisterInternal(WampSessionManagementProcedures.KillAll,
                (caller, args, kwargs) => Kill(realm, caller, null, Argument(args, 0), Argument(args, 1)));
            try
            {
                var killByRole = realm.RegisterInternal(WampSessionManagementProcedures.KillByAuthRole,
                    (caller, args, kwargs) => Kill(realm, caller, Argument(args, 0) ?? "", Argument(args, 1), Argument(args, 2)));
                return new CompositeDisposable(killAll, killByRole);
            }
            catch
            {
                killAll.Dispose();
                throw;
            }
        }

        private static string Argument(JArray arguments, int index) =>
            index < arguments.Count && arguments[index].Type != JTokenType.Null ? (string)arguments[index] : null;

        private static Task<JToken> Kill(WampRealm realm, WampRouterSession caller, string authRole, string reason, string message)
        {
            var killed = realm.Sessions
                .Where(s => s != caller && (authRole == null || s.AuthenticationRole == authRole))
                .ToList();
            foreach (var session in killed)
                session.Kill(reason ?? WampErrors.CloseKilled, message);
            return Task.FromResult<JToken>(null);
        }
    }
}
