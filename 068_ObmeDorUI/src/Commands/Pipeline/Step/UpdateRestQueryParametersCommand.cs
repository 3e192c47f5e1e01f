/*
 * Replaces the query parameters in a REST step's custom configuration with the list sent from the
 * client. The mutation runs through the validation runner, rebuilds every parameter from its
 * request and stores a copied settings record back on the step. The request's value type decides
 * whether a parameter's value is a literal or a reference to one of the step's input columns.
 */
namespace ObmeDor.UI.Commands.Pipeline.Step
{
    using Pelvazo.Attributes;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.UI.Models.Step.Rest;
    using ObmeDor.UICommon.Validation;
    using Pelvazo.Utilities;
    using Pelvazo.Web.Core.Commands;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    [UsedInTypeScript]
    public class UpdateRestQueryParametersCommand : IAsyncCommand
    {
        private readonly IPipeline pipeline;
        private readonly IValidationRunner validationRunner;

        public UpdateRestQueryParametersCommand(IPipeline pipeline, IValidationRunner validationRunner)
        {
            this.pipeline = pipeline;
            this.validationRunner = validationRunner;
        }

        public Guid StepId { get; set; }

        public IReadOnlyList<RestQueryParameterUpdateRequest> QueryParameters { get; set; }

        public Task Execute()
        {
            this.validationRunner.RunAndValidate(this.UpdateCustomConfiguration);

            return Task.CompletedTask;
        }

        private void UpdateCustomConfiguration()
        {
            var newConfig = this.RestStep.RestSettings with
            {
                CustomRestConfiguration = CreateUpdatedConfig(this.QueryParameters, this.RestStep)
            };

            this.RestStep.RestSettings = newConfig;
        }

        /// <summary>
        /// The new list fully replaces the old one and keeps the order of the requests.
        /// </summary>
        private static CustomRestConfiguration CreateUpdatedConfig(
            IReadOnlyList<RestQueryParameterUpdateRequest> queryParameters,
            IRestStep step) =>
                step.RestSettings.CustomRestConfiguration with
                {
                    QueryParameters = queryParameters.Select(parameter => CreateQueryParameter(parameter, step)).ToList()
                };

        private static CustomQueryParameter CreateQueryParameter(
            RestQueryParameterUpdateRequest parameter,
            IRestStep step)
        {
            var key = parameter.Key;

            // For Column, a null ColumnId yields a null reference, because the null-conditional
            // stops before the input schema lookup. Otherwise the id is wrapped and looked up in
            // the step's input schema. Any other value type throws ArgumentOutOfRangeException.
            IQueryValue value = parameter.ValueType switch
            {
                QueryValueType.Literal => new QueryLiteralValue(parameter.Literal),
                QueryValueType.Column => new QueryColumnValue(
                    parameter.ColumnId
                        ?.Safe(columnId => new LocalColumnReference(step.InputSchema[new(columnId)]))),
                _ => throw new ArgumentOutOfRangeException($"{nameof(parameter.ValueType)}"),
            };

            return new(key, value);
        }

        /// <summary>
        /// Resolved from the pipeline on each access.
        /// </summary>
        private IRestStep RestStep => (IRestStep)this.pipeline[this.StepId];
    }
}
