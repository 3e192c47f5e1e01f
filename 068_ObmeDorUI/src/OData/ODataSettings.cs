/*
 * Declares three system-wide integer settings for OData paging, query timeout and model cache
 * lifetime. Each is a single instance keyed by its class name in the system settings store, with a
 * default, bounds and performance category, and is marked as a debug setting.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.OData;

#region Server Settings

[SingleInstance]
public class ODataPageSize : IntegerSetting<ISystemSettingsStore>, IVisibleSetting<ISystemSettingsStore>
{
    public override string Key => nameof(ODataPageSize);
    /// <summary>
    /// Page size falls back to 1000 when unset; only a Minimum of 1 is declared, so no upper limit
    /// comes from this class.
    /// </summary>
    protected override int DefaultValue => 1000;

    public override int Minimum => 1;

    public ODataPageSize(ISystemSettingsStore store) : base(store)
    {
    }


    public string Category => CoreSettingsText.cPerformance;
    public string Caption => DataModellingSettingsText.ODataPageSizeCaption;
    public string Description => DataModellingSettingsText.ODataPageSizeDescription;

    public override bool IsDebugSetting => true;
}

[SingleInstance]
public class ODataQueryTimeoutSeconds : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public ODataQueryTimeoutSeconds(ISystemSettingsStore store) : base(store)
    {
    }

    public override string Key => nameof(ODataQueryTimeoutSeconds);

    public string Category => CoreSettingsText.cPerformance;
    public string Caption => DataModellingSettingsText.ODataQueryTimeoutSecondsCaption;
    public string Description => DataModellingSettingsText.ODataQueryTimeoutSecondsDescription;
    /// <summary>
    /// Defaults to 60 seconds when unset.
    /// </summary>
    protected override int DefaultValue => 60;

    public override int Minimum => 1;

    /// <summary>
    /// 86400 seconds caps the timeout at one day.
    /// </summary>
    public override int Maximum => 86400;

    public override bool IsDebugSetting => true;
}

[SingleInstance]
public class ODataModelCacheTimeoutMinutes : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public ODataModelCacheTimeoutMinutes(ISystemSettingsStore store) : base(store)
    {
    }

    public override string Key => nameof(ODataModelCacheTimeoutMinutes);

    public string Category => CoreSettingsText.cPerformance;
    public string Caption => "OData Model Cache Timeout (Minutes)";
    public string Description => "How long until unused OData models will be kept in memory for.";
    /// <summary>
    /// Defaults to 1 minute; unlike the other settings, caption and description are literal strings
    /// rather than localized resources.
    /// </summary>
    protected override int DefaultValue => 1;

    public override int Minimum => 1;

    /// <summary>
    /// Here 86400 is in minutes, so the cap is 60 days.
    /// </summary>
    public override int Maximum => 86400;

    public override bool IsDebugSetting => true;
}

#endregion
