/*
 * Starts the WAMP router only after OWIN has started and startup has reported PersistenceUpgraded,
 * in either order. Both signals feed Rx subjects that are combined in a subscription made in the
 * constructor. When both have fired, the router starts once, any missing tokens get fresh Guids,
 * and subscribers are notified. Later signals skip the start but repeat the token check and the
 * notification.
 */
using System;

using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Wamp;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reactive;
using Pelvazo.Utilities;
using Pelvazo.Wamp;
using Pelvazo.Web.Core;
using Serilog;
using System.Reactive.Subjects;
using System.Reactive;
using System.Reactive.Linq;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    [SingleInstance(As = new[] { typeof(IOwinStartable), typeof(IAppStartupStatusObserver), typeof(IWampRouterStartedOrChangedObservable) })]
    public class WampRouterStarter : IOwinStartable, IAppStartupStatusObserver, IWampRouterStartedOrChangedObservable
    {
        private readonly ILogger _log;
        private readonly UncachedRouterAuthenticationToken _routerAuthenticationToken;
        private readonly DataGatewayConsumerToken _dataGatewayConsumerToken;
        private readonly DataSourceConsumerToken _dataSourceConsumerToken;
        private readonly LoggingCallerToken _loggingCallerToken;
        private readonly LoggingCalleeToken _loggingCalleeToken;
        private readonly ISystemSettingsStore _systemSettingsStore;
        private readonly IWampRouter _router;
        // Pushes one Unit for every start or update; observers come in through Subscribe.
        private readonly Subject<Unit> _routerStartedOrChangedSubject = new Subject<Unit>();
        private bool _started;
        // Created in the constructor, so no signal sent to the plain subjects below is missed;
        // those subjects do not replay.
        private readonly IDisposable _startRouterSubscription;
        // Receives one Unit for each OWIN start.
        private readonly Subject<Unit> _owinConfigured = new Subject<Unit>();
        // Receives every startup status; only PersistenceUpgraded matters.
        private readonly Subject<InitializationStatus> _appStartupStatus = new Subject<InitializationStatus>();

        public WampRouterStarter
        (
            UncachedRouterAuthenticationToken routerAuthenticationToken,
            DataGatewayConsumerToken dataGatewayConsumerToken,
            DataSourceConsumerToken dataSourceConsumerToken,
            LoggingCallerToken loggingCallerToken,
            LoggingCalleeToken loggingCalleeToken,
            ILogger log,
            ISystemSettingsStore systemSettingsStore,
            IWampRouter router
        )
        {
            _routerAuthenticationToken = routerAuthenticationToken;
            _dataGatewayConsumerToken = dataGatewayConsumerToken;
            _dataSourceConsumerToken = dataSourceConsumerToken;
            _loggingCallerToken = loggingCallerToken;
            _loggingCalleeToken = loggingCalleeToken;
            _log = log;
            _systemSettingsStore = systemSettingsStore;
            _router = router;

            _startRouterSubscription = CreateStartRouterSubscription();
        }

        private IDisposable CreateStartRouterSubscription()
        {
            // Other statuses are dropped, so only PersistenceUpgraded counts toward starting.
            var persistenceCompleteStream = _appStartupStatus
                .Where(status => status == InitializationStatus.PersistenceUpgraded)
                .Select(_ => Unit.Default);

            // CombineLatest waits until both streams have emitted at least once, then fires again
            // on every later emission of either one.
            return _owinConfigured
                .CombineLatest(persistenceCompleteStream,
                (owin, persistence) => Unit.Default)
                .Subscribe(_ => StartOrUpdateRouter());
        }

        private void StartOrUpdateRouter()
        {
            // The router runs before the tokens are ensured, and subscribers are told only after
            // both steps.
            StartRouterIfNotRunning();
            InitializeRouterTokens();
            NotifyRouterStartedOrChanged();
        }

        private void StartRouterIfNotRunning()
        {
            // Repeated triggers leave a running router alone.
            if (_started)
                return;

            _router.Start();
            _log.Information("WAMP router started");
            _started = true;
        }

        private void InitializeRouterTokens()
        {
            SetNewGuidIfEmpty(_routerAuthenticationToken);
            SetNewGuidIfEmpty(_dataGatewayConsumerToken);
            SetNewGuidIfEmpty(_dataSourceConsumerToken);
            SetNewGuidIfEmpty(_loggingCallerToken);
            SetNewGuidIfEmpty(_loggingCalleeToken);
        }

        private void SetNewGuidIfEmpty(GuidSetting<ISystemSettingsStore> setting)
        {
            // Guid.Empty counts as not set; an existing token is kept, so repeated calls do not
            // rotate it.
            if (setting.Value == Guid.Empty)
            {
                _systemSettingsStore.ChangeSettings(w => SettingWriter.Set(w, setting, Guid.NewGuid()));
            }
        }

        private void NotifyRouterStartedOrChanged()
        {
            // Subject observers run synchronously. The catch keeps an observer's exception out of
            // the Start or OnNext call that triggered it, and logs it as a warning.
            try
            {
                _routerStartedOrChangedSubject.OnNext(Unit.Default);
            }
            catch (Exception ex)
            {
                _log.Warning(ex, "An error occurred while notifying wamp router started");
            }
        }

        void IOwinStartable.Start()
        {
            _owinConfigured.OnNext(Unit.Default);
        }

        void IAppStartupStatusObserver.OnNext(InitializationStatus status)
        {
            _appStartupStatus.OnNext(status);
        }

        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            return _routerStartedOrChangedSubject.Subscribe(observer);
        }

        // After this, Start and OnNext reach disposed subjects, which throw
        // ObjectDisposedException in Rx.
        public void Dispose()
        {
            _routerStartedOrChangedSubject.Dispose();
            _owinConfigured.Dispose();
            _appStartupStatus.Dispose();
            _startRouterSubscription.Dispose();
        }
    }
}
