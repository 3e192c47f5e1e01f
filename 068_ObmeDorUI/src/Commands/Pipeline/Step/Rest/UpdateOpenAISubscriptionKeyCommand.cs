/*
 * Changes only the subscription key of a REST step's OpenAI configuration. Execute runs
 * UpdateOpenAIConfiguration under the validation runner. That method builds a copied configuration
 * through CreateUpdatedConfig and assigns a copied RestSettings holding it back to the step found
 * by StepId.
 */
using System;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest
{
    [UsedInTypeScript]
    public class UpdateOpenAISubscriptionKeyCommand : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IValidationRunner _validationRunner;

        public UpdateOpenAISubscriptionKeyCommand(IPipeline pipeline, IValidationRunner validationRunner)
        {
            _pipeline = pipeline;
            _validationRunner = validationRunner;
        }

        public required Guid StepId { get; set; }

        public required string UpdatedSubscriptionKey { get; set; }

        public Task Execute()
        {
            _validationRunner.RunAndValidate(UpdateOpenAIConfiguration);
            return Task.CompletedTask;
        }

        private void UpdateOpenAIConfiguration()
        {
            RestStep.RestSettings = RestStep.RestSettings with { OpenAIConfiguration = CreateUpdatedConfig(UpdatedSubscriptionKey, RestStep) };
        }

        private static OpenAIConfiguration CreateUpdatedConfig(string updatedSubscriptionKey, IRestStep step)
        {
            return step.RestSettings.OpenAIConfiguration with
            {
                SubscriptionKey = updatedSubscriptionKey ?? step.RestSettings.OpenAIConfiguration.SubscriptionKey,
            };
        }

        /// <summary>
        /// The step is looked up and cast on every access; a step of another kind makes the cast
        /// throw InvalidCastException.
        /// </summary>
        private IRestStep RestStep => (IRestStep)_pipeline[StepId];
    }
}
