/*
 * Chooses which diagnostics run for a configuration and runs them in sequence. DiagnosticsFactory
 * yields an ordered set in which the database check comes first whenever the set is not empty.
 * Portal and ConsumerView add checks for initialization, browser, cookies and the user, with the
 * browser check built from that configuration's restrictions. DiagnosticsChecker executes each
 * diagnostic in turn, and a check fails by throwing. DiagnosticException carries the text, icon
 * and button flags used to present a failed check, and AppInitialized turns upgrade and
 * initialization states into exceptions.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers.Compatibility;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.StyleSheets;
using Pelvazo.Exceptions;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using BrowserRestriction = GarmeFen.Portal.Helpers.Compatibility.BrowserVersionRestriction;
using Serilog;

namespace GarmeFen.Portal.Pages.Diagnostics
{
    public class DiagnosticsFactory : IDiagnosticsFactory
    {
        private readonly AppInitialized _appInitialized;
        private readonly CookiesRequired _cookiesRequired;
        private readonly DatabaseConnectionDiagnostic _databaseConnectionDiagnostic;
        private readonly UpdateUserAndEnsurePersonalFolderExists _updateUserAndEnsurePersonalFolderExists;
        private readonly Func<IEnumerable<IBrowserRestriction>, BrowserValid> _createBrowserValid;

        public DiagnosticsFactory(AppInitialized appInitialized, CookiesRequired cookiesRequired,
            DatabaseConnectionDiagnostic databaseConnectionDiagnostic,
            UpdateUserAndEnsurePersonalFolderExists updateUserAndEnsurePersonalFolderExists,
            Func<IEnumerable<IBrowserRestriction>, BrowserValid> createBrowserValid)
        {
            _appInitialized = appInitialized;
            _cookiesRequired = cookiesRequired;
            _databaseConnectionDiagnostic = databaseConnectionDiagnostic;
            _updateUserAndEnsurePersonalFolderExists = updateUserAndEnsurePersonalFolderExists;
            _createBrowserValid = createBrowserValid;
        }

        public IEnumerable<IDiagnostic> Create(DiagnosticsConfig diagnosticsConfig)
        {
            // Minimal runs only the database check. Any value not listed yields an empty set, so
            // nothing is checked.
            return diagnosticsConfig switch
            {
                DiagnosticsConfig.Portal => Create(BrowserRestriction.Portal),
                DiagnosticsConfig.ConsumerView => Create(BrowserRestriction.ConsumerView),
                DiagnosticsConfig.Minimal => Minimal(),
                _ => Array.Empty<IDiagnostic>()
            };
        }

        private IEnumerable<IDiagnostic> Minimal()
        {
            yield return _databaseConnectionDiagnostic;
        }

        /// <summary>
        /// The order is fixed: database, initialization, browser, cookies, then user. The injected
        /// delegate creates a new BrowserValid on each enumeration.
        /// </summary>
        private IEnumerable<IDiagnostic> Create(IEnumerable<IBrowserRestriction> browserRestrictions)
        {
            yield return _databaseConnectionDiagnostic;
            yield return _appInitialized;
            yield return _createBrowserValid(browserRestrictions);
            yield return _cookiesRequired;
            yield return _updateUserAndEnsurePersonalFolderExists;
        }
    }

    /// <summary>
    /// Registered as a single instance under its concrete type, which is how the factory receives
    /// it.
    /// </summary>
    [SingleInstance(As = new[] { typeof(AppInitialized) })]
    public class AppInitialized : IDiagnostic
    {
        private readonly IApplicationInitializer _applicationInitializer;
        public AppInitialized(IApplicationInitializer applicationInitializer)
        {
            _applicationInitializer = applicationInitializer;
        }

        public void Execute()
        {
            // Conditions are tested in this order, and the first true one throws, so only one
            // state is reported. For example, an application that requires an upgrade hides a
            // database that is too old.
            if (_applicationInitializer.ApplicationRequiresUpgrade)
            {
                throw new ApplicationUpgradeRequiredException();
            }
            if (_applicationInitializer.DatabaseIsTooOld)
            {
                throw new DatabaseIsTooOldException();
            }
            if (_applicationInitializer.DatabaseRequiresUpgrade)
            {
                throw new DiagnosticException(DiagnosticText.UpgradeInProgressMessage)
                {
                    Icon = new EmbeddedImage(typeof(ResourceNames).Assembly, "GarmeFen.Portal.Pages.Diagnostics.SystemUpdgrading.png"),
                    Heading = DiagnosticText.UpgradeInProgressHeading,
                    StepsToResolve = DiagnosticText.UpgradeInProgressSteps
                };
            }
            // An application that is not yet initialized reuses the upgrade message and heading.
            // It shows initialization steps instead and has no icon.
            if (!_applicationInitializer.IsInitialized)
            {
                throw new DiagnosticException(DiagnosticText.UpgradeInProgressMessage)
                {
                    Heading = DiagnosticText.UpgradeInProgressHeading,
                    StepsToResolve = DiagnosticText.InitializationInProgress
                };
            }
        }
    }

    public class DiagnosticsChecker : IDiagnosticsChecker
    {
        private readonly IDiagnosticsFactory _diagnosticsFactory;
        private readonly ILogger _logger;

        public DiagnosticsChecker(IDiagnosticsFactory diagnosticsFactory, ILogger logger)
        {
            _diagnosticsFactory = diagnosticsFactory;
            _logger = logger;
        }

        public void EnsureDiagnosticsPass(DiagnosticsConfig diagnosticsConfig)
        {
            // Diagnostics report failure only by throwing. Nothing in this method catches, so the
            // exception reaches the caller.
            _diagnosticsFactory.Create(diagnosticsConfig).ForEach(d =>
            {
                // Logs the concrete type name before each run, so the last debug entry names the
                // check being executed when a failure occurs.
                _logger.Debug(
                    "Checking diagnostics {Diagnostic}",
                    d.GetType().Name
                );
                d.Execute();
            });
        }
    }

    /// <summary>
    /// Serializable exception that carries presentation data for a failed diagnostic. The checks
    /// set its properties through object initializers.
    /// </summary>
    [Serializable]
    public class DiagnosticException : Exception
    {
        /// <summary>
        /// Holds preformatted text. The database check fills it with an HTML list.
        /// </summary>
        public string StepsToResolve { get; set; }
        public string Heading { get; set; }
        public string Details { get; set; }
        public EmbeddedImage? Icon { get; set; }
        public bool ShowRetryButton { get; set; }
        public string RetryUrl { get; set; }
        public bool ShowLogOutButton { get; set; }
        public bool HideGoBackMessage { get; set; }
        public bool HideInvestigationMessage { get; set; }

        public DiagnosticException()
        {
        }

        public DiagnosticException(string message)
            : base(message)
        {
        }

        public DiagnosticException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected DiagnosticException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
