/*
 * Switches a REST step to another endpoint kind and keeps the pipeline's columns in line with it.
 * Execute hands the mutation to the validation runner. The mutation reads the step's mapped output
 * column ids, swaps in a settings copy with the new endpoint type, and reads the mapped outputs
 * again. It then removes the old columns from the step and cascades the new ones after it. The old
 * ids must be read before the swap, because both reads ask the schema provider about whichever
 * settings are passed in.
 */
namespace ObmeDor.UI.Commands.Pipeline.Step
{
    using Pelvazo.Attributes;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
    using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
    using ObmeDor.Core.DomainModel.Pipelines.Updaters;
    using ObmeDor.Core.Relational;
    using ObmeDor.UI.Models.Step.Rest;
    using ObmeDor.UICommon.Validation;
    using Pelvazo.Web.Core.Commands;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    [UsedInTypeScript]
    public class ChangeRestEndpointCommand : IAsyncCommand
    {
        private readonly IPipeline pipeline;
        private readonly IRemoveColumnsCascader removeColumnsCascader;
        private readonly IAddColumnStepCascader addColumnStepCascader;
        private readonly IRestSchemaProvider schemaProvider;
        private readonly IValidationRunner validationRunner;

        public ChangeRestEndpointCommand(
            IPipeline pipeline,
            IRemoveColumnsCascader removeColumnsCascader,
            IAddColumnStepCascader addColumnStepCascader,
            IRestSchemaProvider schemaProvider,
            IValidationRunner validationRunner)
        {
            this.pipeline = pipeline;
            this.removeColumnsCascader = removeColumnsCascader;
            this.addColumnStepCascader = addColumnStepCascader;
            this.schemaProvider = schemaProvider;
            this.validationRunner = validationRunner;
        }

        public Guid StepId { get; set; }

        public RestEndpointViewType EndpointType { get; set; }

        /// <summary>
        /// Returns an already completed task once the runner returns, so nothing here is awaited.
        /// </summary>
        public Task Execute()
        {
            this.validationRunner.RunAndValidate(this.ChangeRestEndpoint);

            return Task.CompletedTask;
        }

        private void ChangeRestEndpoint()
        {
            // The cast throws InvalidCastException when the id names a step that is not a REST
            // step, and it does so before anything is changed.
            var step = (IRestStep)this.pipeline[this.StepId];

            var oldOutputColumns = this.GetResultColumns(step.RestSettings);

            step.RestSettings = step.RestSettings with
            {
                RestEndpointType = FromViewModel(this.EndpointType)
            };

            var newOutputColumns = this.GetResultColumns(step.RestSettings);

            // The removal uses the ids read before the swap and the add cascade uses the ids read
            // after it, and by this point the step already holds the new settings.
            this.removeColumnsCascader.RemoveFromStep(this.pipeline, step.Id, oldOutputColumns);

            this.addColumnStepCascader.CascadeAddColumnsAfterStep(newOutputColumns, step, this.pipeline);
        }

        private IReadOnlyList<ColumnId> GetResultColumns(RestSettings settings) =>
            this.schemaProvider.GetMappedOutputs(settings).Select(output => output.StepOutputColumn.OutputColumnId).ToList();

        /// <summary>
        /// Maps each of the four view values to the domain value of the same name. Any other value,
        /// such as an integer cast to the enum, throws ArgumentOutOfRangeException.
        /// </summary>
        private static RestEndpointType FromViewModel(RestEndpointViewType type) =>
            type switch
            {
                RestEndpointViewType.Geocoding => RestEndpointType.Geocoding,
                RestEndpointViewType.SentimentAnalysis => RestEndpointType.SentimentAnalysis,
                RestEndpointViewType.OpenAI => RestEndpointType.OpenAI,
                RestEndpointViewType.Custom => RestEndpointType.Custom,
                _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
            };
    }
}
