using System.Threading.Tasks;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;
using WampSharp.V2.Realm;
using WampSharp.V2.Rpc;
using Pelvazo.Wamp.Dto;

namespace Pelvazo.Wamp;

/// <summary>
/// Service for managing the session of a realm
/// </summary>
public interface IRealmSessionManagementService
{
    /// <summary>
    /// Closes all other sessions on the realm
    /// </summary>
    /// <param name="realmProxy">The realm that the sessions exist on</param>
    /// <param name="details">The FYI details to pushed out to the client</param>
    Task CloseOtherSessionsOnRealm(IWampRealmProxy realmProxy, string details);
}
