/*
 * Replaces the header list in a REST step's custom configuration with the headers sent from the
 * client. The validation runner calls a mutation that copies the custom configuration with the new
 * headers, wraps it in a copied settings record and assigns that record back to the step.
 */
namespace ObmeDor.UI.Commands.Pipeline.Step
{
    using Pelvazo.Attributes;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.UI.Models.Step.Rest;
    using ObmeDor.UICommon.Validation;
    using Pelvazo.Web.Core.Commands;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System;

    [UsedInTypeScript]
    public class UpdateCustomRestHeadersCommand : IAsyncCommand
    {
        private readonly IPipeline pipeline;
        private readonly IValidationRunner validationRunner;

        public UpdateCustomRestHeadersCommand(IPipeline pipeline, IValidationRunner validationRunner)
        {
            this.pipeline = pipeline;
            this.validationRunner = validationRunner;
        }

        public Guid StepId { get; set; }

        public IReadOnlyList<HeaderViewModel> Headers { get; set; }

        public Task Execute()
        {
            this.validationRunner.RunAndValidate(this.UpdateCustomConfiguration);

            return Task.CompletedTask;
        }

        private void UpdateCustomConfiguration()
        {
            // Headers are replaced as a whole, not merged. An empty list clears them all, and the
            // client's order is kept.
            var newConfig = this.RestStep.RestSettings with
            {
                CustomRestConfiguration = CreateUpdatedConfig(this.Headers, this.RestStep),
            };

            this.RestStep.RestSettings = newConfig;
        }

        private static CustomRestConfiguration CreateUpdatedConfig(
            IReadOnlyList<HeaderViewModel> headers,
            IRestStep step) =>
            step.RestSettings.CustomRestConfiguration with
            {
                Headers = headers.Select(header => new CustomHeader(header.Key, header.Value)).ToList()
            };

        /// <summary>
        /// The pipeline is looked up again and the result cast on every access, so each use fetches
        /// the step anew.
        /// </summary>
        private IRestStep RestStep => (IRestStep)this.pipeline[this.StepId];
    }
}
