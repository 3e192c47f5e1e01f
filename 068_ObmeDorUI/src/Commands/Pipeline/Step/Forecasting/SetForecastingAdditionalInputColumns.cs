/*
 * Replaces the list of extra input columns on one forecasting step with names sent from the UI.
 * Execute hands UpdateSetting to the validation runner. UpdateSetting finds the step by StepId and
 * resolves each name against the step's input schema. It then writes back a copied settings record
 * that differs only in AdditionalInputColumns.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Forecasting
{
    /// <summary>
    /// SetForecastingAdditionalInputColumns is designed to support UI action that set additional columns to support building forecasting model 
    /// </summary>
    [UsedInTypeScript]
    public class SetForecastingAdditionalInputColumns : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IValidationRunner _validationRunner;

        public SetForecastingAdditionalInputColumns(IPipeline pipeline, IValidationRunner validationRunner)
        {
            _pipeline = pipeline;
            _validationRunner = validationRunner;
        }

        public required Guid StepId { get; set; }

        public required string[] AdditionalInputColumns { get; set; }

        public Task Execute()
        {
            _validationRunner.RunAndValidate(UpdateSetting);
            return Task.CompletedTask;
        }

        private void UpdateSetting()
        {
            var inputSchema = ForecastingStep.InputSchema;
            // A null array counts as empty and clears the list. For names a and b, each becomes a
            // ColumnId, is looked up in the schema, passes NotNull and is wrapped as a
            // LocalColumnReference, in the given order.
            var settings = ForecastingStep.ForecastingSettings with
            {
                AdditionalInputColumns = (AdditionalInputColumns ?? Array.Empty<string>()).Select(col => inputSchema[new ColumnId(col)])
                    .NotNull().Select(id => new LocalColumnReference(id)).ToArray(),
            };

            // The with expression only built a copy, so the step changes only once this assignment
            // runs.
            ForecastingStep.ForecastingSettings = settings;
        }

        private IForecastingStep ForecastingStep => (IForecastingStep)_pipeline[StepId];
    }
}
