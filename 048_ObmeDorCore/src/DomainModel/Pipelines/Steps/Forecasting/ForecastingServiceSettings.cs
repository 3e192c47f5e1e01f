/*
 * Declares the forecasting service's URL and API key as visible system settings, each read from
 * the system settings store under its own key and tied to the ForecastingStep feature switch.
 */
using Autofac.AttributeExtensions;
using System.Collections.Immutable;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.FeatureSwitching;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

/// <summary>
/// Autofac's SingleInstance: one shared instance per container.
/// </summary>
[SingleInstance]
public class ForecastingServiceUrl : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public ForecastingServiceUrl(ISystemSettingsStore store) : base(store)
    {
    }

    /// <summary>
    /// The store entry is found by this key, so changing it makes the setting read a different
    /// entry.
    /// </summary>
    public override string Key => "ForecastingServiceUrl";
    public override IEnumerable<FeatureSwitch> FeatureSwitches => [ModellerCoreSwitch.ForecastingStep];
    public string Category => CoreSettingsText.cApiService;
    public string Caption => "Forecasting Service URL";
    public string Description => "The URL of the Forecasting Service API.";
    /// <summary>
    /// Marked as a debug setting, the same as the API key.
    /// </summary>
    public override bool IsDebugSetting => true;
}

/// <summary>
/// Derives from SecureStringSetting rather than StringSetting, unlike the URL setting.
/// </summary>
[SingleInstance]
public class ForecastingServiceApiKey : SecureStringSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public ForecastingServiceApiKey(ISystemSettingsStore store) : base(store)
    {
    }

    public override string Key => "ForecastingServiceApiKey";
    public override IEnumerable<FeatureSwitch> FeatureSwitches => [ModellerCoreSwitch.ForecastingStep];
    public string Category => CoreSettingsText.cApiService;
    public string Caption => "Forecasting Service API Key";
    public string Description => "The API key of the Forecasting Service API.";

    public override bool IsDebugSetting => true;
}
