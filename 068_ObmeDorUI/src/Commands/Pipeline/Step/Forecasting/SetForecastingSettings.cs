/*
 * Updates a pipeline's forecasting step with the chosen series identifier, time, value and extra
 * input columns. Execute hands UpdateSettings to the validation runner. UpdateSettings looks up
 * each column id in the step's input schema, wraps it as a local column reference and writes a
 * copied settings record back to the step.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Utilities;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Commands.Pipeline.Step.Forecasting
{
    [UsedInTypeScript]
    public class SetForecastingSettings : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IValidationRunner _validationRunner;

        public SetForecastingSettings(IPipeline pipeline, IValidationRunner validationRunner)
        {
            _pipeline = pipeline;
            _validationRunner = validationRunner;
        }

        public required Guid StepId { get; set; }

        public required string SeriesIdentifierColumnId { get; set; }
        public required string TimeColumnId { get; set; }
        public required string[] AdditionalInputColumns { get; set; }
        public required string ValueColumnId { get; set; }

        public Task Execute()
        {
            // The update runs synchronously inside the runner, so the returned task is already
            // complete and nothing is awaited.
            _validationRunner.RunAndValidate(UpdateSettings);
            return Task.CompletedTask;
        }

        private void UpdateSettings()
        {

            // Column ids are resolved against the step's input schema, not its output, so each
            // chosen id must name an input column.
            IPipelineTableSchema inputSchema = ForecastingStep.InputSchema;

            // The with expression copies the current settings and replaces only these four
            // columns, and the copy takes effect only when it is assigned back below.
            ForecastingSettings forecastingSettings = ForecastingStep.ForecastingSettings with
            {
                InputTimeColumn = TimeColumnId.Safe(id => inputSchema[new ColumnId(id)]).Safe(columnId => new LocalColumnReference(columnId)),
                SeriesIdentifierColumn = SeriesIdentifierColumnId.Safe(id => inputSchema[new ColumnId(id)]).Safe(columnId => new LocalColumnReference(columnId)),
                AdditionalInputColumns =
                    AdditionalInputColumns
                        .Select(col => inputSchema[new ColumnId(col)])
                        .NotNull()
                        .Select(id => new LocalColumnReference(id))
                        .ToArray(),
                ValueColumn =ValueColumnId.Safe(id => inputSchema[new ColumnId(id)]).Safe(columnId => new LocalColumnReference(columnId)),
            };
            ForecastingStep.ForecastingSettings = forecastingSettings;
        }

        /// <summary>
        /// The step is looked up afresh by StepId on each use, and a step that is not an
        /// IForecastingStep makes the explicit cast throw.
        /// </summary>
        private IForecastingStep ForecastingStep => (IForecastingStep)this._pipeline[StepId];
    }
}
