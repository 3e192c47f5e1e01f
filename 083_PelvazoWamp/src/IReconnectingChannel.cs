using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading.Tasks;
using WampSharp.V2.Client;

namespace Pelvazo.Wamp;

/// <summary>
/// Represents a self-healing channel connection between a client and the Wamp Router.
/// upon connection, re-registration and re-subscription will be executed using the given registration methods
/// </summary>
public interface IReconnectingChannel : IAsyncDisposable
{
    /// <summary>
    /// Opens the channel.
    /// </summary>
    Task Start();

    /// <summary>
    /// Will open the channel and create and manage registrations
    /// Upon opening the channel these registrations will be called
    /// </summary>
    /// <param name="registrations">Provider of a collection of tasks that will create registrations with the client's call handlers</param>
    Task Start(Func<IWampRealmProxy, IEnumerable<Task<IAsyncDisposable>>> registrations);

    /// <summary>
    /// Stops the channel from being restarted if it closes or encounters an unrecoverable exception.
    /// </summary>
    Task Stop();

    /// <summary>
    /// Gets the Wamp connection
    /// Changes after the channel restarts
    /// </summary>
    IWampRealmProxy RealmProxy { get; }

    /// <summary>
    /// An observable of events that occur when the channel disconnects
    /// </summary>
    IObservable<Unit> Disconnections { get; }

    /// <summary>
    /// An observable of events that occur when the channel connects or reconnects
    /// </summary>
    IObservable<Unit> Connections { get; }

    /// <summary>
    /// Closes the channel and starts it again.
    /// </summary>
    Task Restart();
}
