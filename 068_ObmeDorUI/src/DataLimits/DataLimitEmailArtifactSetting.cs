/*
 * Persists the email record as a JSON system setting under a fixed key, with the not-in-breach
 * record as its default value. There is a single instance of this setting.
 */
using Autofac.AttributeExtensions;
using Pelvazo.FeatureSwitching;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.DataLimits;

[SingleInstance]
public class DataLimitEmailArtifactSetting : JsonSetting<ISystemSettingsStore, DataLimitEmailArtifact>
{
    public DataLimitEmailArtifactSetting(ISystemSettingsStore store) : base(store)
    {
    }

    public override string Key => "DataLimitEmailArtifact";

    protected override DataLimitEmailArtifact DefaultValue => DataLimitEmailArtifact.NotInBreach;
}
