/*
 * Keeps a WAMP channel connected, with the caller's registrations in place, until it is stopped or
 * disposed. Start runs a background loop that connects through the retry strategy, performs the
 * registrations, then waits for that session to break before connecting again. Start returns after
 * the first successful connection. Stop cancels the per-run token source that the loop, the retry
 * strategy and the session waits all share, then closes the channel, after which Start may be
 * called again. Registrations that clash with existing ones cause the previous ones to be disposed
 * and other realm sessions to be closed, then one retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using WampSharp.V2;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;
using WampSharp.V2.Realm;
using Pelvazo.Collections;
using Pelvazo.Threading;
using Pelvazo.Threading.Tasks;
using Pelvazo.Utilities;

namespace Pelvazo.Wamp
{
	public class ReconnectingChannel : IReconnectingChannel, IAsyncDisposable
	{
		private readonly IWampChannel _channel;
		private readonly ILogger _logger;
		private readonly IRetryStrategy _channelConnectRetryStrategy;
		private readonly IChannelRestartStrategy _channelRestartStrategy;
		private readonly IRealmSessionManagementService _realmSessionManagementService;
		private readonly IDelayer _delayer;

		/// <summary>
		/// Per-run token source: null when not started, cancelled by Stop, then disposed and reset
		/// to null so a later Start can create a new one.
		/// </summary>
		private CancellationTokenSource _currentConnectionCts;
		/// <summary>
		/// Background loop task from the last Start; Stop awaits it to learn how the run ended.
		/// </summary>
		private Task _currentConnection;
		/// <summary>
		/// Cancelled once by DisposeAsync; it blocks further Starts and aborts a channel open that
		/// is still waiting on its timeout.
		/// </summary>
		private readonly CancellationTokenSource _channelDisposedCts = new();
		/// <summary>
		/// Emits once after each connection whose registrations all succeed.
		/// </summary>
		private readonly Subject<Unit> _connections = new();
		/// <summary>
		/// Appended after each successful registration round and emptied only by
		/// CleanupStaleRegistrations when a registration conflict occurs.
		/// </summary>
		private readonly IList<IAsyncDisposable> _lastSuccessfulRegistrations = new List<IAsyncDisposable>();
		
		/// <summary>
		/// Defaults to no registrations; Start replaces it and Restart reuses the last value.
		/// </summary>
		private Func<IWampRealmProxy, IEnumerable<Task<IAsyncDisposable>>> _registrations =
			_ => Array.Empty<Task<IAsyncDisposable>>();

		public ReconnectingChannel(
			IWampChannel channel,
			ILogger logger,
			IRetryStrategy channelConnectRetryStrategy,
			IChannelRestartStrategy channelRestartStrategy,
			IRealmSessionManagementService realmSessionManagementService,
			IDelayer delayer)
		{
			_channel = channel;
			_logger = logger;
			_channelConnectRetryStrategy = channelConnectRetryStrategy;
			_channelRestartStrategy = channelRestartStrategy;
			_realmSessionManagementService = realmSessionManagementService;
			_delayer = delayer;

			// These logging handlers stay attached across runs and are removed only in
			// DisposeAsync.
			Monitor.ConnectionBroken += LogConnectionBroken;
			Monitor.ConnectionError += LogConnectionError;
			Monitor.ConnectionEstablished += LogConnectionEstablished;
		}

		/// <summary>
		/// Each subscription attaches its own handler to the monitor of the RealmProxy current at
		/// subscribe time and detaches it on unsubscribe.
		/// </summary>
		public IObservable<Unit> Disconnections => Observable.FromEventPattern<WampSessionCloseEventArgs>(x => _channel.RealmProxy.Monitor.ConnectionBroken += x, x => _channel.RealmProxy.Monitor.ConnectionBroken -= x).Select(_ => Unit.Default);

		public IObservable<Unit> Connections => _connections;

		public async Task Restart()
		{
			// A false result from WaitAsync is treated as Stop not finishing within one minute.
			if (!await Stop(new GoodbyeDetails
			{
				Message = "Restart triggered"
			}).WaitAsync(_delayer, TimeSpan.FromMinutes(1), CancellationToken.None).ConfigureAwait(false))
			{
				_logger.Warning("Channel failed to stop in time");
				throw new ReconnectingChannelFaultedException();
			}
			
			_logger.Debug("Restarting channel");
			#pragma warning disable CS4014
			// Not awaited: Restart returns as soon as the new run is launched, and its first
			// connection proceeds in the background with the last registrations.
			Start(_registrations).Ignore();
			#pragma warning restore CS4014
		}

		public Task Start() => Start(_ => Array.Empty<Task<IAsyncDisposable>>());

		public async Task Start(Func<IWampRealmProxy, IEnumerable<Task<IAsyncDisposable>>> registrations)
		{
			if (_channelDisposedCts.IsCancellationRequested)
			{
				throw new ObjectDisposedException("Already disposed");
			}
			
			// A run stopped by Stop leaves a cancelled token source until Stop's finally nulls it,
			// so IsRunning is false during that window as well.
			if (IsRunning)
			{
				throw new InvalidOperationException("Already running");
			}

			_registrations = registrations;
			
			_currentConnectionCts = new CancellationTokenSource();
			// Completed by the loop on its first successful connection; later calls to onConnect
			// are no-ops because TrySetResult succeeds only once.
			var started = new TaskCompletionSource<Unit>(TaskCreationOptions.RunContinuationsAsynchronously);
			_currentConnection = Task.Run(async () => 
				await KeepConnectingUntilStopped(_registrations, 
					() => started.TrySetResult(Unit.Default)).ConfigureAwait(false));

			// If Stop cancels before any connection succeeds, Start ends with a cancellation
			// exception instead of waiting forever.
			using var _ = _currentConnectionCts.Token.Register(() => started.TrySetCanceled());
			await started.Task.ConfigureAwait(false);
		}

		private async Task KeepConnectingUntilStopped(Func<IWampRealmProxy, IEnumerable<Task<IAsyncDisposable>>> registrations, Action onConnect)
		{
			while (!HasStopped)
			{
				await ConnectionUntilBroken(registrations, onConnect).ConfigureAwait(false);
			}
		}
		
		/// <summary>
		/// Completes when the session recorded in ConnectionEstablished is later reported broken,
		/// and throws a cancellation exception when the run is stopped.
		/// </summary>
		private async Task ConnectionUntilBroken(Func<IWampRealmProxy, IEnumerable<Task<IAsyncDisposable>>> registrations, Action onConnect)
		{
			var connectionEstablished = new TaskCompletionSource<long>(TaskCreationOptions.RunContinuationsAsynchronously);
			var connectionBroken = new TaskCompletionSource<long>(TaskCreationOptions.RunContinuationsAsynchronously);
			
			void ConnectionEstablished(object sender, WampSessionCreatedEventArgs e)
			{
				connectionEstablished.TrySetResult(e.SessionId);
			}
			void ConnectionBroken(object sender, WampSessionCloseEventArgs e)
			{
				// Matching on session ID ignores close events from an earlier session; for
				// example, after session 42 is established, a broken event for session 41 does not
				// complete the wait.
				if (connectionEstablished.Task.IsCompleted && connectionEstablished.Task.Result == e.SessionId)
				{
					connectionBroken.TrySetResult(e.SessionId);
				}
			}
            
			// Subscribed before connecting so that the established event raised while the channel
			// opens is not missed.
			_channel.RealmProxy.Monitor.ConnectionEstablished += ConnectionEstablished;
			_channel.RealmProxy.Monitor.ConnectionBroken += ConnectionBroken;

			try
			{
				await _channelConnectRetryStrategy
					.CancelOn(_currentConnectionCts.Token)
					.Run(_ => Connect(registrations)).ConfigureAwait(false);

				onConnect();
				
				using var _ = _currentConnectionCts.Token.Register(() =>
				{
					connectionEstablished.TrySetCanceled();
					connectionBroken.TrySetCanceled();
				});

				// Both sources must complete; cancelling them makes WhenAll throw, and Stop
				// handles that as the normal stop path.
				await Task.WhenAll(connectionEstablished.Task, connectionBroken.Task).ConfigureAwait(false);
			}
			finally
			{
				// Removed on every iteration so handlers do not pile up across reconnections.
				_channel.RealmProxy.Monitor.ConnectionEstablished -= ConnectionEstablished;
				_channel.RealmProxy.Monitor.ConnectionBroken -= ConnectionBroken;
			}
		}

		private void LogConnectionEstablished(object sender, WampSessionCreatedEventArgs e)
		{
			_logger
				.ForContext("AuthenticationRole", e.WelcomeDetails.AuthenticationRole)
				.Information("Connection established with id {WampSessionId}", e.SessionId);
		}

		private void LogConnectionError(object sender, WampSharp.Core.Listener.WampConnectionErrorEventArgs e)
		{
			_logger.Warning(e.Exception, "Error connecting to Pelvazo Router");
		}
		
		private void LogConnectionBroken(object sender, WampSessionCloseEventArgs e)
		{
			_logger
				.ForContext("WampSessionId", e.SessionId)
				.ForContext("Reason", e.Reason)
				.ForContext("Message", e.Details?.Message)
				.Information("Connection to Pelvazo Router broken ({ConnectionCloseType})", e.CloseType);
		}

		public Task Stop() => Stop(new GoodbyeDetails());
		
		private async Task Stop(GoodbyeDetails goodbyeDetails)
		{
			_logger.Debug("Stopping...");
			if (!IsRunning)
			{
				throw new InvalidOperationException("Not currently running");
			}

			// Yielding lets the caller resume before cancellation runs any registered callbacks.
			await Task.Yield();
			_currentConnectionCts.Cancel();

			try
			{
				_logger.Debug("Waiting for current connection to end");
				await _currentConnection.ConfigureAwait(false);
				_logger.Debug("Current connection finished");
			}
			catch(OperationCanceledException)
			{
				_logger.Debug("Current connection is cancelled");
				await Disconnect(goodbyeDetails).ConfigureAwait(false);
			}
			catch(Exception ex)
			{
				_logger.Debug(ex, "error in Stop");
			}
			finally
			{
				_currentConnectionCts.Dispose();
				// Resetting to null makes HasStarted false, which allows a later Start.
				_currentConnectionCts = null;
			}
		}

		private IWampClientConnectionMonitor Monitor => _channel.RealmProxy.Monitor;
		
		private async Task Connect(Func<IWampRealmProxy, IEnumerable<Task<IAsyncDisposable>>> registrations)
		{
			_logger.Debug("Attempting to connect and register with the router");

			// An already-open channel skips straight to registrations.
			if (!RealmProxy.Monitor.IsConnected)
			{
				await OpenChannelWithTimeout(TimeSpan.FromMinutes(5)).ConfigureAwait(false);
			}
			else
			{
				_logger.Debug("Connection already established, preparing to perform registrations");
			}

			try
			{
				_lastSuccessfulRegistrations.AddRange(await PerformRegistrations(registrations).ConfigureAwait(false));
			}
			catch (WampException ex) when (ex.ErrorUri == "wamp.error.procedure_already_exists")
			{
				_logger.Warning(ex, "Existing registrations detected. Clearing sessions and retrying registrations");
				await CleanupStaleRegistrations().ConfigureAwait(false);
				await _realmSessionManagementService.CloseOtherSessionsOnRealm(_channel.RealmProxy, "Conflicted registrations").ConfigureAwait(false);
				_lastSuccessfulRegistrations.AddRange(await PerformRegistrations(registrations).ConfigureAwait(false));
			}
			catch (Exception ex)
			{
				_logger.Warning(ex, "Error during post-connection configuration");
				// Rethrown so the retry strategy in ConnectionUntilBroken can try the connection
				// again.
				throw;
			}

			_connections.OnNext(Unit.Default);
		}

		private async Task OpenChannelWithTimeout(TimeSpan timeout)
		{
			try
			{
				_logger.Debug("Connecting...");
				await Task.Yield();
				await _channel.Open().TimeoutAfter(_delayer, timeout, _channelDisposedCts.Token).ConfigureAwait(false);
				_logger.Debug("Connection established");
			}
			catch (TaskTimedOutException)
			{
				_logger.Warning("Opening channel failed to respond within {Timeout}. Attempting to restart", timeout);
				await _channelRestartStrategy.Restart(this).ConfigureAwait(false);
			}
		}

		private async Task<IReadOnlyList<IAsyncDisposable>> PerformRegistrations(Func<IWampRealmProxy, IEnumerable<Task<IAsyncDisposable>>> registrationFactory)
		{
			// ToArray calls the factory and enumerates it once, so every registration task is
			// started before any is awaited; a throw from the factory itself happens outside the
			// try.
			var registrations = registrationFactory(_channel.RealmProxy).ToArray();
			
			try
			{
				_logger.Debug("Performing {RegistrationsCount} registrations...", registrations.Length);

				var result = await Task.WhenAll(registrations).ConfigureAwait(false);
			
				_logger.Debug("All registrations performed");
			
				return result;
			}
			catch (Exception)
			{
				// WhenAll throws only after every task has finished, so the succeeded ones can be
				// undone; for example, with three registrations of which one fails, the other two
				// are disposed before the exception is rethrown.
				await CleanupSuccessfulRegistrations(registrations.Where(r => r.Status == TaskStatus.RanToCompletion).Select(r => r.Result).ToArray()).ConfigureAwait(false);
				throw;
			}
		}

		private async Task CleanupSuccessfulRegistrations(IReadOnlyList<IAsyncDisposable> successfulRegistrations)
		{
			_logger.Debug("Disposing {SuccessfulRegistrationsCount} registrations that were successful", successfulRegistrations.Count);
			
			// Disposals run concurrently; if any of them fails, the awaited WhenAll throws.
			await Task.WhenAll(successfulRegistrations.Select(d => d.DisposeAsync().AsTask())).ConfigureAwait(false);
			
			_logger.Debug("Registrations successfully disposed");
		}

		private async Task CleanupStaleRegistrations()
		{
			if (_lastSuccessfulRegistrations.None())
			{
				return;
			}
			
			_logger.Debug("Disposing possibly stale registrations");
            
			// The list is copied and cleared before disposal, so it is empty even if disposal
			// throws.
			var lastSuccessfulRegistrations = _lastSuccessfulRegistrations.ToArray();
			_lastSuccessfulRegistrations.Clear();
            
			try
			{
				await CleanupSuccessfulRegistrations(lastSuccessfulRegistrations).ConfigureAwait(false);
			}
			catch(WampException ex) when (ex.ErrorUri == "wamp.error.no_such_procedure")
			{
				_logger.Debug("Encountered registrations from a prior session");
			}
		}

		public async ValueTask DisposeAsync()
		{
			// Repeated calls return at once.
			if (_channelDisposedCts.IsCancellationRequested)
			{
				return;
			}

			// Cancelled first so that Start rejects new runs and any pending open timeout is
			// aborted.
			_channelDisposedCts.Cancel();
			
			var running = IsRunning;
			if (running)
			{
				running = !await Stop(new GoodbyeDetails{ Message = "Reconnecting channel disposed" }).WaitAsync(_delayer, TimeSpan.FromMinutes(1), CancellationToken.None).ConfigureAwait(false);
			}

			// Disposal carries on even if the run did not stop within the minute.
			if (running)
			{
				_logger.Warning("Channel failed to stop in time");
			}
			
			Monitor.ConnectionBroken -= LogConnectionBroken;
			Monitor.ConnectionError -= LogConnectionError;
			Monitor.ConnectionEstablished -= LogConnectionEstablished;
			
			_currentConnectionCts?.Dispose();
			_currentConnectionCts = null;
			_channelDisposedCts.Dispose();

			_channel.Close();
		}

		private bool HasStarted => _currentConnectionCts != null;
		/// <summary>
		/// Dereferences the token source, so it is read only after HasStarted is true, as IsRunning
		/// does.
		/// </summary>
		private bool HasStopped => _currentConnectionCts.IsCancellationRequested;
		private bool IsRunning => HasStarted && !HasStopped;

		private async Task Disconnect(GoodbyeDetails goodbyeDetails)
		{
			// Nothing to close when the monitor reports no connection.
			if (!_channel.RealmProxy.Monitor.IsConnected)
			{
				return;
			}
			
			_logger.Debug("Closing channel");
			
			try
			{
				await _channel.Close("wamp.close.normal", goodbyeDetails).ConfigureAwait(false);
			}
			catch(Exception ex)
			{
				_logger.Debug(ex, "Error when closing channel");
			}
			
			_logger.Debug("Channel closed");
		}

		public IWampRealmProxy RealmProxy => _channel.RealmProxy;
	}
}
