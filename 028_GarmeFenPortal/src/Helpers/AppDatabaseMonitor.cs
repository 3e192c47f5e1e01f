/*
 * Watches whether the application database is online and reports each change to the status updater
 * and to every registered online observer. Start merges a five-minute timer with an ad hoc
 * subject. CheckNow and the parameterless OnNext both feed that subject. Each tick polls the
 * persistence manager, and only the first result and later changes pass through. A CheckNow before
 * Start reaches no subscriber and is lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IAppDatabaseMonitor), typeof(IDatabaseConfiguredObserver) })]
    public class AppDatabaseMonitor : IAppDatabaseMonitor, IDisposable, IDatabaseConfiguredObserver
    {
        private readonly ILogger _logger;
        private readonly IScheduler _scheduler;
        private readonly IPersistenceManager _persistenceManager;
        private readonly IAppDatabaseOnlineStatusUpdater _appDatabaseOnlineStatusUpdater;
        private readonly IEnumerable<IAppDatabaseOnlineObserver> _appDatabaseOnlineObservers;

        private IDisposable _monitor;
        private readonly Subject<long> _adHockCheck;

        public AppDatabaseMonitor(ILogger logger, IScheduler scheduler, IPersistenceManager persistenceManager,
            IAppDatabaseOnlineStatusUpdater appDatabaseOnlineStatusUpdater,
            IEnumerable<IAppDatabaseOnlineObserver> appDatabaseOnlineObservers)
        {
            _logger = logger;
            _scheduler = scheduler;
            _persistenceManager = persistenceManager;
            _appDatabaseOnlineStatusUpdater = appDatabaseOnlineStatusUpdater;
            _appDatabaseOnlineObservers = appDatabaseOnlineObservers;

            _adHockCheck = new Subject<long>();
        }

        public void Start()
        {
            // StartWith(0) makes the first check happen at subscription instead of five minutes
            // later.
            var autoMonitor = Observable.Interval(Interval, _scheduler).StartWith(0);

            // DistinctUntilChanged drops repeats: checks returning true, true, false, true reach
            // OnNext as true, false, true, so observers hear only about transitions.
            _monitor = Observable
                .Merge(autoMonitor, _adHockCheck)
                .Select(_ => CheckIsOnline())
                .DistinctUntilChanged()
                .Subscribe(OnNext);
        }

        public void CheckNow()
        {
            // Skips the push after Dispose, since OnNext on a disposed Subject throws
            // ObjectDisposedException.
            if (!_adHockCheck.IsDisposed)
            {
                _adHockCheck.OnNext(0);
            }
        }

        private bool CheckIsOnline()
        {
            try
            {
                return _persistenceManager.IsOnline;
            }
            catch (Exception e)
            {
                _logger.Warning(e, "Error checking if application database is online");
                // A failing check counts as offline, so an exception alone can produce an Offline
                // transition.
                return false;
            }
        }

        private void OnNext(bool isOnline)
        {
            _logger.Information("Application database is now {AppDbOnlineStatus}", isOnline ? "Online" : "Offline");
            _appDatabaseOnlineStatusUpdater.SetStatus(isOnline);

            _appDatabaseOnlineObservers.ForEach(observer =>
            {
                try
                {
                    observer.OnNext(isOnline);
                }
                catch (Exception e)
                {
                    _logger.Warning(e, "Error notifying about application database online status change");
                    
                    // Other failures are logged, and the loop goes on to the next observer.
                    // Rethrowing skips the observers not yet notified.
                    if (e.AlwaysThrow())
                    {
                        throw;
                    }
                }
            });
        }

        private static TimeSpan Interval => TimeSpan.FromMinutes(5);

        public void Dispose()
        {
            _monitor?.Dispose();
            _adHockCheck?.Dispose();
        }

        public void OnNext()
        {
            CheckNow();
        }
    }
}
