/*
 * Holds the state of a forecasting pipeline step, adding forecasting settings to the common step
 * state; they start as fresh defaults for a new step or are supplied whole when a step is rebuilt.
 */
#nullable enable
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public record ForecastingStepState : StepState
    {
        /// <summary>
        /// Used for a new step: only the schema goes to the base, and forecasting settings begin
        /// from ForecastingSettings.New().
        /// </summary>
        public ForecastingStepState(
            Guid id, 
            string name,
            IPipelineTableSchema inputSchema)
             : base(id, name, inputSchema)
        {
            this.ForecastingSettings = ForecastingSettings.New();
        }

        /// <summary>
        /// Rebuilds a step from existing parts, passing everything but restSettings to the base.
        /// </summary>
        public ForecastingStepState(
            Guid id,
            string name,
            CalculationTransformSettings calculationTransformSettings,
            LookupTransformSettings lookupTransformSettings,
            UnmapTransformSettings unmapTransformSettings,
            FilterSettings filterSettings,
            IMutablePipelineTableSchema inputSchema,
            IStepDataInfo dataInfo,
            IColumnNotes columnNotes,
            ForecastingSettings restSettings)
             : base(id, name, calculationTransformSettings, lookupTransformSettings, unmapTransformSettings, filterSettings, inputSchema, dataInfo, columnNotes)
        {
            this.ForecastingSettings = restSettings;
        }

        /// <summary>
        /// Has a public setter, so the settings can be replaced after construction.
        /// </summary>
        public ForecastingSettings ForecastingSettings { get; set; }        
    }
}
