/*
 * Defines an integer system setting for the batch size of the OpenAI external lookup step's simple
 * query mode, read from the system settings store under "OpenAIBatchSize", with a default of 5 and
 * a minimum of 0.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.FeatureSwitching;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

[SingleInstance]
public class OpenAIBatchSizeSettings : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public OpenAIBatchSizeSettings(ISystemSettingsStore store) : base(store)
    {
    }

    public override string                    Key        => "OpenAIBatchSize";
    public          string                    Category   => GarmeFen.Core.Settings.CoreSettingsText.cMiscellaneous;
    public          string                    Caption    => "Open AI batch size";
    public          string                    Description => "Batch size used when using simple query mode on OpenAI external lookup step";
    protected override int                      DefaultValue => 5;
    public          override int              Minimum    => 0;

    /// <summary>
    /// Each read of this property builds a new one-element array holding the OpenAIRestStep switch.
    /// </summary>
    public override IEnumerable<FeatureSwitch> FeatureSwitches => new[]
    {
        ModellerCoreSwitch.OpenAIRestStep
    };
}
