/*
 * Serves the system-administrator diagnostics page and its data endpoints: a diagnostics model, a
 * paged application-log query, a zipped diagnostics package and a router self-test. The router
 * test runs the provider's steps in order and broadcasts each outcome to clients. A page that
 * lists the steps from RouterTestSteps can match those outcomes by event type. The package
 * download builds its zip in memory from an async stream of items, wrapped in the download
 * notifier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Ionic.Zip;
using Pelvazo.Attributes;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Portal.Models.Diagnostics;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Api.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// This controller works with <see cref="Diagnostics"/>
    /// </summary>
    [PelvazoRoute(AllowAnonymous = true)]
    [SystemAdministratorsOnly]
    [TypeScriptService]
    public class DiagnosticsController : Controller
    {
        public DiagnosticsController(IApplicationLogRepository applicationLogRepository, IDiagnosticsDataModelBuilder diagnosticsDataModelBuilder, IDownloadNotifier downloadNotifier, IRouterTestStepsProvider routerTestStepsProvider, IClientMessageSender clientMessageSender, IIsInCloudSetting isInCloudSetting, Pelvazo.SystemInfo.ISystemInformation systemInformation, IAccessPoint accessPoint, IDiagnosticsPackageItemsProvider diagnosticsPackageItemsProvider)
        {
            _applicationLogRepository = applicationLogRepository;
            _diagnosticsDataModelBuilder = diagnosticsDataModelBuilder;
            _downloadNotifier = downloadNotifier;
            _routerTestStepsProvider = routerTestStepsProvider;
            _clientMessageSender = clientMessageSender;
            _isInCloudSetting = isInCloudSetting;
            _systemInformation = systemInformation;
            _accessPoint = accessPoint;
            _diagnosticsPackageItemsProvider = diagnosticsPackageItemsProvider;
        }

        private IApplicationLogRepository _applicationLogRepository;

        // GET: Diagnostics
        public ActionResult Index()
        {
            // In the cloud the view gets an empty string instead of the domain name; otherwise the
            // name comes from the local system information.
            ViewBag.ActiveDirectoryDomainName = _isInCloudSetting.Value ? string.Empty : _systemInformation.ActiveDirectoryDomainName;
            
            return View();
        }

        private IDiagnosticsDataModelBuilder _diagnosticsDataModelBuilder;

        /// <summary>
        /// This action and OrganizationDiagnosticsData build the same model from the same access
        /// point; only the organization route attribute on the second differs.
        /// </summary>
        public JsonNetResult<DiagnosticsDataModel> DiagnosticsData()
            => JsonNetResult.Create(_diagnosticsDataModelBuilder.Build(_accessPoint));

        [PelvazoRoute(OrganizationRoute = true)]
        public JsonNetResult<DiagnosticsDataModel> OrganizationDiagnosticsData()
            => JsonNetResult.Create(_diagnosticsDataModelBuilder.Build(_accessPoint));

        public JsonNetResult<IEnumerable<ApplicationLogRecord>> Logs(PagedLogRequest logRequest)
        {
            // The level is mapped to Serilog's enum before the query, so a value outside the six
            // known levels throws and no query runs.
            var results = _applicationLogRepository.Query(
                logRequest.LatestTime,
                Convert(logRequest.MinimumLevel),
                logRequest.Filter,
                logRequest.Start,
                logRequest.Count);

            return JsonNetResult.CreateForTypeScript(results);
        }

        /// <summary>
        /// Maps each view level onto the Serilog level of the same name; any other value, such as
        /// an undefined cast integer, falls to the discard arm and throws.
        /// </summary>
        private static Serilog.Events.LogEventLevel Convert(LogEventLevel viewLevel) => viewLevel switch
        {
            LogEventLevel.Verbose => Serilog.Events.LogEventLevel.Verbose,
            LogEventLevel.Debug => Serilog.Events.LogEventLevel.Debug,
            LogEventLevel.Information => Serilog.Events.LogEventLevel.Information,
            LogEventLevel.Warning => Serilog.Events.LogEventLevel.Warning,
            LogEventLevel.Error => Serilog.Events.LogEventLevel.Error,
            LogEventLevel.Fatal => Serilog.Events.LogEventLevel.Fatal,
            _ => throw new ArgumentOutOfRangeException(nameof(viewLevel), viewLevel, null)
        };

        private readonly IDownloadNotifier _downloadNotifier;

        [HttpGet]
        [Download]
        public async Task<FileResult> DiagnosticsPackage(CancellationToken cancellationToken, int? limit = null)
        {
            // The whole package is built before the notifier returns; limit goes unchanged to the
            // item provider, and the token lets the client abort the enumeration.
            var diagnosticsPackage = await _downloadNotifier.NotifyAfter(() => GetDiagnosticsPackage(limit, cancellationToken)).ConfigureAwait(false);
            return File(diagnosticsPackage, "application/zip", BuildFileDownloadName("DiagnosticsPackage - {0}.zip"));
        }

        private readonly IRouterTestStepsProvider _routerTestStepsProvider;

        public JsonNetResult<IEnumerable<RouterTestStepClientModel>> RouterTestSteps()
        {
            var clientData = _routerTestStepsProvider.Steps.Select(step => new RouterTestStepClientModel
            {
                Name = step.Name,
                EventType = step.EventType
            });

            return JsonNetResult.Create(clientData);
        }

        private readonly IClientMessageSender _clientMessageSender;

        public async Task RunRouterTests()
        {
            // Starts true so the first step always runs.
            var lastStepPassed = true;

            foreach (var step in _routerTestStepsProvider.Steps)
            {
                // After a failure every later step is skipped and reported as failed with the
                // LastRouterTestStepFailed text; that result is unsuccessful too, so
                // lastStepPassed stays false. With steps A, B, C where B fails, C never runs but
                // still gets a failure event.
                var stepResult = lastStepPassed
                    ? await step.Run(CancellationToken.None)
                    : new RouterTestStepResult(wasSuccessful: false, Pages.Diagnostics.DiagnosticText.LastRouterTestStepFailed);

                // One event per step, in step order, carrying the step's event type so clients can
                // pair it with the matching entry from RouterTestSteps.
                _clientMessageSender.Broadcast(new RouterTestStepCompletedEvent(step.EventType, stepResult.WasSuccessful, stepResult.Message));

                lastStepPassed = stepResult.WasSuccessful;
            }
        }

        private readonly IIsInCloudSetting _isInCloudSetting;
        private readonly Pelvazo.SystemInfo.ISystemInformation _systemInformation;
        private readonly IAccessPoint _accessPoint;
        private readonly IDiagnosticsPackageItemsProvider _diagnosticsPackageItemsProvider;

        private async Task<byte[]> GetDiagnosticsPackage(int? limit, CancellationToken cancellationToken)
        {
            using var stream = new MemoryStream();
            using (var zip = new ZipFile())
            {
                // Items are awaited one at a time and added as they arrive; cancellation stops the
                // enumeration and the partly built zip is disposed.
                await foreach (var item in _diagnosticsPackageItemsProvider.Legacy(limit).WithCancellation(cancellationToken).ConfigureAwait(false))
                {
                    zip.AddEntry(item.Key, item.Content);
                }

                // The zip must be saved while the ZipFile is still open and before ToArray;
                // ToArray returns a copy, so the bytes outlive the disposed stream.
                zip.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The sortable "u" format puts colons in the time, which Windows forbids in file names,
        /// hence the escape after formatting.
        /// </summary>
        private static string BuildFileDownloadName(string format) => format.FormatWith(DateTime.UtcNow.ToString("u")).EscapeForWindowsFileName();
    }

    /// <summary>
    /// Sends only a step's name and event type to the client, without its Run logic.
    /// </summary>
    public class RouterTestStepClientModel
    {
        public string Name;
        public string EventType;
    }
}
