/*
 * Shows a history step in the UI. It reads and writes the step's history table name, turns the
 * step's reporting settings into a format value, and reports whether the step may be used under
 * the current license.
 */
using Pelvazo.Attributes;
using GarmeFen.Licensing;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.Models.Step
{
    [UsedInTypeScript]
    public class HistoryStepViewModel : StepViewModel
    {
        private readonly IHistoryStep _step;
        private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;

        public HistoryStepViewModel(IHistoryStep step, ILicensedFeaturesProvider licensedFeaturesProvider) : base(step)
        {
            _step = step;
            _licensedFeaturesProvider = licensedFeaturesProvider;
        }

        public override StepType Kind => StepType.History;

        public string? HistoryTableId
        {
            get => _step.HistoryTableId.PhysicalName;
            // A null value is stored as an empty-string table id, not as null.
            set => _step.HistoryTableId = new HistoryTableId(value ?? string.Empty);
        }

        /// <summary>
        /// All three kinds of reporting settings map to a format, and SCD settings map to None.
        /// </summary>
        public HistoryReportingFormat ReportingFormat => _step.ReportingSettings.Match(
            scdSettings => HistoryReportingFormat.None,
            compensatingSettings => HistoryReportingFormat.Compensating,
            snapshottingSettings => HistoryReportingFormat.Snapshotting
        );

        /// <summary>
        /// The result is true if the advanced-steps feature is licensed. It is also true when
        /// history-step license enforcement is switched off, whatever the license says.
        /// </summary>
        public bool IsLicensed => _licensedFeaturesProvider.IsLicensed("Feature.AdvancedPipelineSteps") || !ModellerCoreSwitch.EnforceHistoryStepLicensing.Enabled;
    }
}
