// Part of the WampSharp stand-in (not served here): a client's channel to one realm of a router.
using System;
using System.Threading.Tasks;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;

namespace WampSharp.V2
{
    public interface IWampChannel
    {
        IWampRealmProxy RealmProxy { get; }

        /// <summary>Connects and joins the realm; completes once the router welcomes the client. May be called again after the session ended.</summary>
        Task Open();

        /// <summary>Drops the connection at once, without saying goodbye.</summary>
        void Close();

        /// <summary>Says goodbye to the router; completes with its answer, after which the connection is closed.</summary>
        Task<GoodbyeMessage> Close(string reason, GoodbyeDetails details);
    }

    public interface IWampRealmServiceProvider
    {
        /// <summary>A proxy whose methods call the procedures named by their <c>WampProcedure</c> attributes.</summary>
        TProxy GetCalleeProxy<TProxy>() where TProxy : class;

        TProxy GetCalleeProxy<TProxy>(ICalleeProxyInterceptor interceptor) where TProxy : class;

        /// <summary>Registers the instance's procedures; disposing the result unregisters them.</summary>
        Task<IAsyncDisposable> RegisterCallee(object instance);

        Task<IAsyncDisposable> RegisterCallee(object instance, ICalleeRegistrationInterceptor interceptor);

        /// <summary>Subscribes the instance's <c>WampTopic</c> methods to their topics; disposing the result unsubscribes them.</summary>
        Task<IAsyncDisposable> RegisterSubscriber(object instance);
    }
}
