/*
 * Writes the text input column, language service URL and subscription key of a REST step's
 * sentiment analysis configuration. Execute runs UpdateSentimentAnalysisConfiguration under the
 * validation runner. That method takes a copy of the current configuration from
 * CreateUpdatedConfig and assigns a copied RestSettings holding it to the step found by StepId,
 * leaving other settings as they were.
 */
using System;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.UICommon.Validation;
using Pelvazo.Utilities;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest
{
    [UsedInTypeScript]
    public class UpdateSentimentAnalysisConfigurationCommand : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IValidationRunner _validationRunner;

        public UpdateSentimentAnalysisConfigurationCommand(IPipeline pipeline, IValidationRunner validationRunner)
        {
            _pipeline = pipeline;
            _validationRunner = validationRunner;
        }

        public required Guid StepId { get; set; }

        public required string TextInputColumn { get; set; }

        public required string LanguageServiceUrl { get; set; }

        public required string UpdatedSubscriptionKey { get; set; }

        public Task Execute()
        {
            _validationRunner.RunAndValidate(UpdateSentimentAnalysisConfiguration);
            return Task.CompletedTask;
        }

        private void UpdateSentimentAnalysisConfiguration()
        {
            RestStep.RestSettings =
                RestStep.RestSettings with
                {
                    SentimentAnalysisConfiguration = CreateUpdatedConfig(TextInputColumn, 
                        LanguageServiceUrl, UpdatedSubscriptionKey, RestStep)
                };
        }

        private static SentimentAnalysisConfiguration CreateUpdatedConfig(string textInputColumnId, string
            languageServiceUrl, string updatedSubscriptionKey, IRestStep step)
        {
            // The URL is taken as sent, null included, while a null key keeps the stored one. A
            // null column id leaves TextInputColumn null through the ?. operator. Any other id
            // goes to Safe with a lambda that resolves it in the step's input schema.
            return step.RestSettings.SentimentAnalysisConfiguration with
            {
                TextInputColumn = textInputColumnId?.Safe(columnId => new LocalColumnReference(step.InputSchema[new ColumnId(columnId)])),
                LanguageServiceUrl = languageServiceUrl,
                SubscriptionKey = updatedSubscriptionKey ?? step.RestSettings.SentimentAnalysisConfiguration.SubscriptionKey
            };
        }

        private IRestStep RestStep => (IRestStep)_pipeline[StepId];
    }
}
