/*
 * Sets the system prompt, query text and parameter columns of the advanced query in a REST step's
 * OpenAI settings. Execute runs UpdateOpenAIConfiguration under the validation runner, which
 * rebuilds the settings from the inside out. UpdatedQueryModel makes a new advanced query,
 * CreateUpdatedConfig puts it into a copy of the OpenAI configuration, and the result replaces
 * RestSettings on the step. Every other field at each level is carried over by the with
 * expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.UICommon.Validation;
using Pelvazo.Utilities;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest
{
    [UsedInTypeScript]
    public class UpdateOpenAIAdvancedQueryConfigurationCommand : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IValidationRunner _validationRunner;

        public UpdateOpenAIAdvancedQueryConfigurationCommand(IPipeline pipeline, IValidationRunner validationRunner)
        {
            _pipeline = pipeline;
            _validationRunner = validationRunner;
        }

        public required Guid StepId { get; set; }

        public required string SystemPrompt { get; set; }
        
        public required string Query { get; set; }

        public required string[] ParameterColumnIds { get; set; }

        public Task Execute()
        {
            _validationRunner.RunAndValidate(UpdateOpenAIConfiguration);
            return Task.CompletedTask;
        }

        private void UpdateOpenAIConfiguration()
        {
            // The right side is evaluated in full before the assignment, so CreateUpdatedConfig
            // still reads the step's current settings.
            RestStep.RestSettings = RestStep.RestSettings with { OpenAIConfiguration = CreateUpdatedConfig(SystemPrompt, Query, ParameterColumnIds, RestStep) };
        }

        private static OpenAIConfiguration CreateUpdatedConfig(string systemPrompt, string query, IReadOnlyList<string> parameterColumnIds, IRestStep step)
        {
            var schema = step.InputSchema;

            return step.RestSettings.OpenAIConfiguration with
            {
                Query = UpdatedQueryModel(step.RestSettings.OpenAIConfiguration.Query, systemPrompt, query, parameterColumnIds, schema)
            };
        }

        private static OpenAIQueryModel UpdatedQueryModel(OpenAIQueryModel model, 
            string systemPrompt, string query, IReadOnlyList<string> parameterColumnIds, IPipelineTableSchema inputSchema)
        {
            // The advanced query is replaced as a whole, not merged. Ids c1 and c2 give two
            // references in that order, and a null ParameterColumnIds makes Select throw
            // ArgumentNullException.
            return model with
            {
                AdvancedQuery = new OpenAIAdvancedQuery(systemPrompt, query, parameterColumnIds.Select(id => GetColumnReference(id, inputSchema)).ToList())
            };
        }

        private static ILocalColumnReference GetColumnReference (string parameterColumnId, IPipelineTableSchema schema)
        {
            // Each id goes through Safe with a lambda that looks the id up in the input schema and
            // wraps the result in a LocalColumnReference.
            return parameterColumnId.Safe(id => new LocalColumnReference(schema[new ColumnId(id)]));
        }

        private IRestStep RestStep => (IRestStep)_pipeline[StepId];
    }
}
