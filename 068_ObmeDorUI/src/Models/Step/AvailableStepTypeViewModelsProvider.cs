/*
 * Builds the list of pipeline step types offered in the UI. The generator always yields six core
 * types. Classification, REST and forecasting are added only when their switches are on and any
 * further conditions hold. When the licensed-advanced-steps switch is enabled, the list is then
 * filtered by licence.
 */
using System.Collections.Generic;
using System.Linq;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using ObmeDor.Core;

namespace ObmeDor.UI.Models.Step;

[SingleInstance]
public class AvailableStepTypeViewModelsProvider
{
    private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
    private readonly IIsInCloudSetting _isInCloud;

    public AvailableStepTypeViewModelsProvider(ILicensedFeaturesProvider licensedFeaturesProvider, IIsInCloudSetting isInCloud)
    {
        _licensedFeaturesProvider = licensedFeaturesProvider;
        _isInCloud = isInCloud;
    }

    public IReadOnlyList<AvailableStepTypeViewModel> GetAvailableStepTypeViewModels()
    {
        return GetAvailableStepType()
            .Where(t => !ModellerCoreSwitch.LicensedAdvancedPipelineSteps.Enabled || _licensedFeaturesProvider.IsLicensed(t))
            .Select(AvailableStepTypeViewModel.FromStepType)
            .ToList();
    }

    private IEnumerable<StepType> GetAvailableStepType()
    {
        yield return StepType.Basic;
        yield return StepType.Union;
        yield return StepType.Sql;
        yield return StepType.Aggregate;
        yield return StepType.Unpivot;
        yield return StepType.History;

        if (ModellerSwitch.ClassificationStep.Enabled)
        {
            yield return StepType.Classification;
        }

        // The REST step needs its switch, the external lookup licence, and either a cloud install
        // or debug mode.
        if (ModellerCoreSwitch.RestStep.Enabled && _licensedFeaturesProvider.IsLicensed("Feature.ExternalLookup"))
        {
            if (_isInCloud.Value || Pelvazo.FeatureSwitching.FeatureSwitch.DebugMode.Enabled)
            {
                yield return StepType.Rest;
            }
        }
        if (ModellerCoreSwitch.ForecastingStep.Enabled)
        {
            yield return StepType.Forecasting;
        }
    }
}
