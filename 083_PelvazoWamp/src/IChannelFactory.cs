/*
 * Declares creation of JSON WAMP channels for a router URI and realm, optionally with an auth
 * token and serializer.
 */
using Newtonsoft.Json;
using System;
using WampSharp.V2;

namespace Pelvazo.Wamp;

public interface IChannelFactory
{
    IWampChannel CreateJsonChannel(Uri routerUri, string realmId);

    IWampChannel CreateJsonChannel(Uri routerUri, string realmId, string authToken, JsonSerializer serializer);
}
