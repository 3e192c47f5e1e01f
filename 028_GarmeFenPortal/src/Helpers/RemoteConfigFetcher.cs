/*
 * Periodically pulls remote configuration for this installation's license key and writes any
 * settings that differ from the local ones into the system settings store, then notifies every
 * registered change handler. Run builds the list of changes through RemoteConfigUpdates and
 * ChangedConfigSettings and applies them in one ChangeSettings call. It does nothing when a portal
 * switch disables remote config or when nothing changed. Interval makes the first run immediate
 * and later runs daily.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Api;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// Registered as a single shared instance, so m_HasRun persists between runs.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRepeatedTask) })]
    public class RemoteConfigFetcher : IRepeatedTask
    {
        private readonly IApiServiceClient m_ApiService;
        private readonly ISystemSettingsStore m_SystemSettings;
        private readonly ClientGuid m_LicenseKey;
        private readonly ApplicationInsightsInstrumentationKey m_AppInsightsKey;
        private readonly ApplicationInsightsTenantName m_TenantName;
        private readonly ApplicationInsightsApiAccessKey m_AppInsightsApiAccessKey;
        private readonly IEnumerable<IRemoteConfigChangedHandler> m_ChangeHandlers;
        private readonly Serilog.ILogger m_Log;
        private readonly OpenAiApiKeySetting m_OpenAiApiKeySetting;
        private readonly AnthropicApiKeySetting m_AnthropicApiKeySetting;
        // Set on the first Run and never cleared; Interval depends on it.
        private bool m_HasRun;

        public RemoteConfigFetcher(
            IApiServiceClient apiService,
            ISystemSettingsStore systemSettings,
            ClientGuid licenseKey,
            ApplicationInsightsInstrumentationKey appInsightsKey,
            ApplicationInsightsTenantName tenantName,
            ApplicationInsightsApiAccessKey appInsightsApiAccessKey,
            IEnumerable<IRemoteConfigChangedHandler> changeHandlers,
            Serilog.ILogger log,
            OpenAiApiKeySetting openAiApiKeySetting,
            AnthropicApiKeySetting anthropicApiKeySetting)
        {
            m_ApiService = apiService;
            m_SystemSettings = systemSettings;
            m_LicenseKey = licenseKey;
            m_AppInsightsKey = appInsightsKey;
            m_TenantName = tenantName;
            m_AppInsightsApiAccessKey = appInsightsApiAccessKey;
            m_ChangeHandlers = changeHandlers;
            m_Log = log;
            m_OpenAiApiKeySetting = openAiApiKeySetting;
            m_AnthropicApiKeySetting = anthropicApiKeySetting;
        }

        public async Task Run(CancellationToken cancellationToken)
        {
            // Set before the fetch, so Interval becomes one day even if this run then throws.
            m_HasRun = true;

            if (!PortalSwitch.DisableRemoteConfig.Enabled)
            {
                // Exceptions from the remote call are not caught here and propagate out of Run.
                var settingUpdates = await RemoteConfigUpdates(cancellationToken).ConfigureAwait(false);
                if (!settingUpdates.None())
                {
                    // All updates are written through one ChangeSettings call, each via
                    // SettingWriter.Set.
                    m_SystemSettings.ChangeSettings(w => settingUpdates.ForEach(s => SettingWriter.Set(w, s.Item1, s.Item2)));

                    m_ChangeHandlers.ForEach(h =>
                    {
                        // Each handler is isolated: a throwing handler is logged as a warning and
                        // the remaining handlers still run.
                        try
                        {
                            h.OnNext();
                        }
                        catch (Exception exc)
                        {
                            m_Log.Warning(exc, "Error handling remote config change");
                        }
                    });
                }
            }
        }

        private async Task<List<(StringSetting<ISystemSettingsStore> Setting, string Value)>> RemoteConfigUpdates(CancellationToken cancellationToken)
        {
            var config = await m_ApiService.RemoteConfig(m_LicenseKey, cancellationToken).ConfigureAwait(false);
            // A null config produces no updates. Materialising the list evaluates every comparison
            // before any setting is written.
            return config == null
                ? []
                : [.. ChangedConfigSettings(config)];
        }

        private IEnumerable<(StringSetting<ISystemSettingsStore>, string)> ChangedConfigSettings(RemoteConfig config)
        {
            if (config.ApplicationInsightsInstrumentationKey != m_AppInsightsKey)
            {
                yield return (m_AppInsightsKey, config.ApplicationInsightsInstrumentationKey);
            }

            if (config.ApplicationInsightsTenant != m_TenantName)
            {
                yield return (m_TenantName, config.ApplicationInsightsTenant);
            }

            if (config.ApplicationInsightsApiAccessKey != m_AppInsightsApiAccessKey)
            {
                yield return (m_AppInsightsApiAccessKey, config.ApplicationInsightsApiAccessKey);
            }

            // The two AI keys also require a non-empty remote value, so an empty remote key never
            // overwrites a local one. The Application Insights values above are written even when
            // empty.
            if (config.OpenAiKey != m_OpenAiApiKeySetting && !config.OpenAiKey.IsNullOrEmpty())
            {
                yield return (m_OpenAiApiKeySetting, config.OpenAiKey);
            }

            if (config.AnthropicKey != m_AnthropicApiKeySetting && !config.AnthropicKey.IsNullOrEmpty())
            {
                yield return (m_AnthropicApiKeySetting, config.AnthropicKey);
            }
        }

        // Zero until Run has been entered once, one day afterwards.
        public TimeSpan Interval => m_HasRun ? TimeSpan.FromDays(1) : TimeSpan.Zero;
    }
}
