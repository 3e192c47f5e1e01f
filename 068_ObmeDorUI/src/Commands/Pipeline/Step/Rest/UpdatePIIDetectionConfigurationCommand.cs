/*
 * Writes the text input column, language service URL, subscription key and PII categories of a
 * REST step's PII detection configuration in one pass. Execute runs
 * UpdatePIIDetectionConfiguration under the validation runner. That method asks
 * CreateUpdatedConfig for a copy of the current configuration. It then assigns a copied
 * RestSettings holding it back to the step found by StepId.
 */
using System;
using System.Collections.Generic;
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
    public class UpdatePIIDetectionConfigurationCommand : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IValidationRunner _validationRunner;

        public UpdatePIIDetectionConfigurationCommand(IPipeline pipeline, IValidationRunner validationRunner)
        {
            _pipeline = pipeline;
            _validationRunner = validationRunner;
        }

        public required Guid StepId { get; set; }

        public required string TextInputColumn { get; set; }

        public required string LanguageServiceUrl { get; set; }

        public required string UpdatedSubscriptionKey { get; set; }

        public required IReadOnlyList<PIICategory> PIICategories { get; set; }

        public Task Execute()
        {
            _validationRunner.RunAndValidate(UpdatePIIDetectionConfiguration);
            return Task.CompletedTask;
        }

        private void UpdatePIIDetectionConfiguration()
        {
            RestStep.RestSettings =
                RestStep.RestSettings with
                {
                    PIIDetectionConfiguration = CreateUpdatedConfig(TextInputColumn, 
                        LanguageServiceUrl, UpdatedSubscriptionKey, PIICategories, RestStep)
                };
        }

        private static PIIDetectionConfiguration CreateUpdatedConfig(string textInputColumnId, string languageServiceUrl,
            string updatedSubscriptionKey, IReadOnlyList<PIICategory> piiCategories, IRestStep step)
        {
            // The URL and categories are taken as sent, null included, while a null key keeps the
            // stored one. A null column id leaves TextInputColumn null through the ?. operator.
            // Any other id goes to Safe with a lambda that resolves it in the step's input schema.
            return step.RestSettings.PIIDetectionConfiguration with
            {
                TextInputColumn = textInputColumnId?.Safe(columnId => new LocalColumnReference(step.InputSchema[new ColumnId(columnId)])),
                LanguageServiceUrl = languageServiceUrl,
                SubscriptionKey = updatedSubscriptionKey ?? step.RestSettings.PIIDetectionConfiguration.SubscriptionKey,
                PIICategories = piiCategories
            };
        }

        private IRestStep RestStep => (IRestStep)_pipeline[StepId];
    }
}
