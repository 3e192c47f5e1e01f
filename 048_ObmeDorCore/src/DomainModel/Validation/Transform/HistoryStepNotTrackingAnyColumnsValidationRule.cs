/*
 * Warns when a history step tracks no column outside the pipeline keys.
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    using System;
    using System.Linq;

    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

    public class HistoryStepNotTrackingAnyColumnsValidationRule : IValidationRule
    {
        private readonly IPipeline pipeline;
        private readonly IHistoryStep historyStep;

        public HistoryStepNotTrackingAnyColumnsValidationRule(IValidationContext validationContext, IPipeline pipeline, IHistoryStep historyStep)
        {
            this.pipeline = pipeline;
            this.historyStep = historyStep;
            this.ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }

        public Enum Code => ValidationCode.HistoryStepNotTrackingAnyColumns;

        public Severity Severity => Severity.Warning;
        
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        /// <summary>
        /// Key columns are dropped before the Tracked check, so tracking only keys still warns.
        /// Example: key Id Tracked and non-key Name not tracked gives false; marking Name Tracked
        /// gives true. An empty tracking list gives false.
        /// </summary>
        public bool? Validate() =>
            this.historyStep.HistorySettings.ColumnTrackingTypes
                .Where(c => !this.pipeline.IsKey(c.OutputColumnId))
                .Any(c => c.ColumnTrackingType is ColumnTrackingType.Tracked);
    }
}
