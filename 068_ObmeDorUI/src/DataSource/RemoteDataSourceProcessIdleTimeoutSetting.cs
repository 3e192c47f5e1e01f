/*
 * Holds the integer idle timeout for remote data source processes in the system settings store,
 * shown under data modelling with a localized caption and description.
 */
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Localization;
using System;
using Autofac.AttributeExtensions;
namespace ObmeDor.UI.DataSource;

[SingleInstance]
public class RemoteDataSourceProcessIdleTimeoutSetting : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public RemoteDataSourceProcessIdleTimeoutSetting(ISystemSettingsStore store) : base(store)
    {
    }

    public override string Key => "RemoteDataSourceProcessIdleTimeout";

    /// <summary>
    /// Fifteen minutes expressed in seconds, which gives 900.
    /// </summary>
    protected override int DefaultValue => (int)TimeSpan.FromMinutes(15).TotalSeconds;

    /// <summary>
    /// Zero is allowed, and negative values fall below the minimum.
    /// </summary>
    public override int Minimum => 0;

    public string Category => DataModellingSettingsText.DataModelling;

    public string Caption => DataModellingSettingsText.DataSourceIdleTimeoutCaption;

    public string Description => DataModellingSettingsText.DataSourceIdleTimeoutDescription;
}
