/*
 * Replaces the response output columns in a REST step's custom configuration with those sent from
 * the client. Execute passes the mutation to the validation runner. The mutation copies the step's
 * settings, puts in a custom configuration whose output list is rebuilt from the requests, and
 * assigns the copy back to the step. Each request becomes one response configuration, in request
 * order, and its data type is resolved through the pipeline provider.
 */
namespace ObmeDor.UI.Commands.Pipeline.Step
{
    using Pelvazo.Attributes;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.Relational;
    using ObmeDor.UI.Helper;
    using ObmeDor.UI.Models.Shared;
    using ObmeDor.UI.Models.Step.Rest;
    using ObmeDor.UICommon.Validation;
    using Pelvazo.Web.Core.Commands;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    [UsedInTypeScript]
    public class UpdateCustomRestResponseOutputCommand : IAsyncCommand
    {
        private readonly IPipeline pipeline;
        private readonly IPipelineProvider pipelineProvider;
        private readonly IValidationRunner validationRunner;

        public UpdateCustomRestResponseOutputCommand(
            IPipeline pipeline,
            IPipelineProvider pipelineProvider,
            IValidationRunner validationRunner)
        {
            this.pipeline = pipeline;
            this.pipelineProvider = pipelineProvider;
            this.validationRunner = validationRunner;
        }

        public Guid StepId { get; set; }

        public IReadOnlyList<RestResponseUpdateRequest> Outputs { get; set; }

        public Task Execute()
        {
            this.validationRunner.RunAndValidate(this.UpdateCustomConfiguration);

            return Task.CompletedTask;
        }

        private void UpdateCustomConfiguration()
        {
            // The step is fetched through RestStep for this read and again for the assignment, and
            // both fetches use the same id.
            var newConfig = this.RestStep.RestSettings with
            {
                CustomRestConfiguration = CreateUpdatedConfig(this.Outputs, this.RestStep, this.pipelineProvider)
            };

            this.RestStep.RestSettings = newConfig;
        }

        private static CustomRestConfiguration CreateUpdatedConfig(
            IReadOnlyList<RestResponseUpdateRequest> outputs,
            IRestStep step,
            IPipelineProvider pipelineProvider) =>
                step.RestSettings.CustomRestConfiguration with
                {
                    ResponseOutputColumns = outputs.Select(output => CreateResponseConfiguration(pipelineProvider, output)).ToList()
                };

        /// <summary>
        /// Builds the column identity from the request's id and a display name wrapped as a
        /// database object name. The JSON path is kept as sent, and the view data type is converted
        /// with the pipeline provider's help.
        /// </summary>
        private static ResponseConfiguration CreateResponseConfiguration(IPipelineProvider pipelineProvider, RestResponseUpdateRequest output) =>
            new(new RestOutputColumnConfiguration(new ColumnId(output.ColumnId),
                        new DatabaseObjectName(new DisplayName(output.ColumnName))),
                output.JsonPath,
                DataTypeViewModelConverter.FromViewModel(output.DataType, pipelineProvider));


        /// <summary>
        /// Throws InvalidCastException if the id does not name a REST step.
        /// </summary>
        private IRestStep RestStep => (IRestStep)this.pipeline[this.StepId];
    }
}
