/*
 * Defines a single shared secure-string system setting that holds the OpenAI subscription key used
 * by the OpenAI REST step. It is stored under the key OpenAISubscriptionKey in the system settings
 * store and tied to that step's feature switch.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.FeatureSwitching;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

[SingleInstance]
public class OpenAISubscriptionKeySetting : SecureStringSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public OpenAISubscriptionKeySetting(ISystemSettingsStore store) : base(store)
    {
    }

    public override string Key => "OpenAISubscriptionKey";
    public string Category => CoreSettingsText.cMiscellaneous;
    public string Caption => "Open AI subscription key";
    public string Description => "Subscription key for Open AI that is used for the OpenAI REST step";

    public override IEnumerable<FeatureSwitch> FeatureSwitches => [ModellerCoreSwitch.OpenAIRestStep];
}
