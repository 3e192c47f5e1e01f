/*
 * Errors when the output column created by a history step setting is not a pipeline key. Validate
 * always requires the column to be in pipeline.Keys. When the feature switch is on, a history step
 * is found and its reporting settings fall into the second of three Match cases, it also requires
 * the column to be in pipeline.Analytics.Keys.
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    using System;
    using System.Linq;

    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

    public class HistoryRevisionKeyIsWarehouseKeyValidationRule : IValidationRule
    {
        private readonly IPipeline pipeline;
        private readonly ICreatingOutputColumnSettings columnSettings;
        private readonly IHistoryStepProvider historyStepProvider;

        public HistoryRevisionKeyIsWarehouseKeyValidationRule(ValidationContext validationContext, IPipeline pipeline, ICreatingOutputColumnSettings columnSettings, IHistoryStepProvider historyStepProvider)
        {
            this.pipeline = pipeline;
            this.columnSettings = columnSettings;
            this.historyStepProvider = historyStepProvider;
            ValidationContext = validationContext with { ColumnSettingsOutputColumnId = this.columnSettings.OutputColumnId };
        }

        public Enum Code => ValidationCode.HistoryRevisionKeyIsNotWarehouseKey;
        
        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;
        
        public IStringFormatArguments MessageArguments => new StringFormatArguments(columnSettings.Name.Display);

        public bool? Validate()
        {
            if (ModellerCoreSwitch.ChrisMagicArchive.Enabled)
            {
                var historyStep = historyStepProvider.GetHistoryStep(pipeline);
                if (historyStep != null)
                {
                    // Only the second handler yields true, so the other two cases leave the plain
                    // warehouse-key check in force.
                    var result = historyStep.ReportingSettings.Match<bool>(
                        _ => false,
                        _ => true,
                        _ => false);

                    if (result)
                    {
                        // Example: a column that is in pipeline.Keys but missing from the
                        // analytics keys passes the plain check yet fails here.
                        return pipeline.Keys.Contains(columnSettings.OutputColumnId) &&
                               pipeline.Analytics.Keys.Contains(columnSettings.OutputColumnId);
                    }
                }
            }

            // This is reached when the switch is off, when no history step exists, or when the
            // reporting case does not match.
            return pipeline.Keys.Contains(columnSettings.OutputColumnId);
        }
    }
}
