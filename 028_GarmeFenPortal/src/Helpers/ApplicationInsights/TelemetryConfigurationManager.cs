/*
 * Applies Application Insights settings once app startup reports Complete, and applies them again
 * whenever remote configuration changes. Both notification paths end in ConfigureTelemetry. That
 * method sets the instrumentation key and switches telemetry off when the key is empty or product
 * usage reporting is off. While telemetry is on, every call refreshes the shared TelemetryConfig
 * values. The processor chain, the telemetry initializer and live metrics are built only on the
 * first enabled call.
 */
using Autofac.AttributeExtensions;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Extensibility.Implementation;

using Pelvazo.Attributes;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.ServiceBus.Reconnection;
using Pelvazo.Utilities;
using WampSharp.Logging;
using Pelvazo.ServiceBus.Api;
using Serilog;
using Microsoft.ApplicationInsights.Extensibility.PerfCounterCollector.QuickPulse;

namespace GarmeFen.Portal.Helpers.ApplicationInsights
{
    /// <summary>
    /// One shared instance serves both interfaces, so startup-status and remote-config
    /// notifications read and write the same _currentStatus and _telemetryInitialized.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAppStartupStatusObserver), typeof(IRemoteConfigChangedHandler) })]
    public class TelemetryConfigurationManager : IAppStartupStatusObserver, IRemoteConfigChangedHandler
    {
        private readonly ApplicationInsightsInstrumentationKey appInsightsKey;
        private readonly ApplicationInsightsDependencyFilterFactory dependencyFilterFactory;
        private readonly TelemetryNoiseFilterFactory noiseFilterFactory;
        private readonly ITelemetryInitializer telemetryInitializer;
        private readonly TelemetryConfig telemetryConfig;
        private readonly TenantAlias tenantAlias;
        private readonly SeqUrl seqUrl;
        private readonly IIsInCloudSetting isInCloud;
        private readonly ApplicationInsightsTenantName appInsightsTenant;
        private readonly DatabaseId databaseId;
        private readonly ReportProductUsage reportProductUsage;
        private readonly TenantPackage tenantPackage;
        private readonly TelemetryConfiguration telemetryConfiguration;
        private readonly ApplicationInsightsApiAccessKey appInsightsApiAccessKey;
        // Last status reported by startup; the remote-config path has no status of its own and
        // reuses this value, so a config change before Complete does nothing.
        private InitializationStatus _currentStatus;
        private bool _telemetryInitialized = false;


        public TelemetryConfigurationManager(
            ApplicationInsightsInstrumentationKey appInsightsKey,
            ApplicationInsightsDependencyFilterFactory dependencyFilterFactory,
            TelemetryNoiseFilterFactory noiseFilterFactory,
            ITelemetryInitializer telemetryInitializer,
            TelemetryConfig telemetryConfig,
            TenantAlias tenantAlias,
            SeqUrl seqUrl,
            IIsInCloudSetting isInCloud,
            ApplicationInsightsTenantName appInsightsTenant,
            DatabaseId databaseId,
            ReportProductUsage reportProductUsage,
            TenantPackage tenantPackage,
            TelemetryConfiguration telemetryConfiguration,
            ApplicationInsightsApiAccessKey appInsightsApiAccessKey)
        {
            this.appInsightsKey = appInsightsKey;
            this.dependencyFilterFactory = dependencyFilterFactory;
            this.noiseFilterFactory = noiseFilterFactory;
            this.telemetryInitializer = telemetryInitializer;
            this.telemetryConfig = telemetryConfig;
            this.tenantAlias = tenantAlias;
            this.seqUrl = seqUrl;
            this.isInCloud = isInCloud;
            this.appInsightsTenant = appInsightsTenant;
            this.databaseId = databaseId;
            this.reportProductUsage = reportProductUsage;
            this.tenantPackage = tenantPackage;
            this.telemetryConfiguration = telemetryConfiguration;
            this.appInsightsApiAccessKey = appInsightsApiAccessKey;
        }


        public void OnNext(InitializationStatus status)
        {
            // Stored before configuring so that later remote-config calls see the same status.
            _currentStatus = status;
            ConfigureTelemetry();
        }


        void IRemoteConfigChangedHandler.OnNext()
        {
            ConfigureTelemetry();
        }

        private void ConfigureTelemetry()
        {
            if (_currentStatus == InitializationStatus.Complete)
            {
                telemetryConfiguration.InstrumentationKey = appInsightsKey;
                // Recomputed on every call, so a remote change can switch telemetry off or back
                // on; for example, a non-empty key with usage reporting off gives DisableTelemetry
                // true and nothing below runs.
                telemetryConfiguration.DisableTelemetry = string.IsNullOrEmpty(appInsightsKey) || !reportProductUsage;

                if (!telemetryConfiguration.DisableTelemetry)
                {
                    InitializeConfigVariables();
                    InitializeTelemetry(telemetryConfiguration);
                }
            }
        }

        private void InitializeConfigVariables()
        {
            // In the cloud the tenant alias is the name; elsewhere it is the tenant name and
            // database id joined by an underscore, so T1 and 42 give T1_42.
            telemetryConfig.TenantName = isInCloud.Value ? tenantAlias.Value : string.Format("{0}_{1}", appInsightsTenant, databaseId);
            telemetryConfig.SeqUrl = seqUrl.Value;
            telemetryConfig.TenantPackage = tenantPackage;
            telemetryConfig.IsInCloud = isInCloud.Value;
        }

        private void InitializeTelemetry(TelemetryConfiguration config)
        {
            if (!_telemetryInitialized)
            {
                // Set before the chain is built, so this block runs at most once, even if building
                // throws.
                _telemetryInitialized = true;

                QuickPulseTelemetryProcessor quickPulseProcessor = null;

                // Telemetry passes through the noise filter, then the dependency filter, then the
                // QuickPulse processor, before the rest of the chain.
                config.TelemetryProcessorChainBuilder
                    .Use(noiseFilterFactory.CreateNoiseFilter)
                    .Use(dependencyFilterFactory.CreateApplicationInsightsDependencyFilter)
                    .Use((next) =>
                    {
                        // The processor exists only when Build runs this factory, so it is
                        // captured here for live metrics below.
                        quickPulseProcessor = new QuickPulseTelemetryProcessor(next);
                        return quickPulseProcessor;
                    })
                    .Build();

                // Must follow Build, because quickPulseProcessor is still null until then.
                if (appInsightsApiAccessKey != null)
                    EnableLiveMetrics(quickPulseProcessor, config);

                config.TelemetryInitializers.Add(telemetryInitializer);
                // The IfIs callback initializes processors that are also telemetry modules with
                // the same configuration.
                config.TelemetryProcessors.ForEach((processor) =>
                {
                    processor.IfIs<ITelemetryModule>((telemetryModule) => telemetryModule.Initialize(config));
                });
            }
        }
        private void EnableLiveMetrics(QuickPulseTelemetryProcessor quickPulseProcessor, TelemetryConfiguration config)
        {
            // The live-metrics module authenticates with the API access key, is initialized with
            // the config, and is then fed by the processor taken from the chain.
            var module = new QuickPulseTelemetryModule { AuthenticationApiKey = appInsightsApiAccessKey};
            module.Initialize(config);
            module.RegisterTelemetryProcessor(quickPulseProcessor);
        }
    }
}
