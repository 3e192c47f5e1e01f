/*
 * Replaces the category of one recognized entity, chosen by its position, in a REST step's entity
 * recognition configuration. Execute runs InnerUpdateRecognizedEntity under the validation runner.
 * That method rebuilds the entity array, copies the configuration with it and assigns a copied
 * RestSettings back to the step.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.UI.Models.Step.Rest;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest
{
    [UsedInTypeScript]
    public class UpdateRecognizedEntityCommand : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IValidationRunner _validationRunner;

        public UpdateRecognizedEntityCommand(IPipeline pipeline, IValidationRunner validationRunner)
        {
            _pipeline = pipeline;
            _validationRunner = validationRunner;
        }

        public required Guid StepId { get; set; }

        public required int EntityIndex { get; set; }

        public required EntityRecognitionCategoryViewModel CategoryViewModel { get; set; }

        public Task Execute()
        {
            _validationRunner.RunAndValidate(InnerUpdateRecognizedEntity);
            return Task.CompletedTask;
        }

        private void InnerUpdateRecognizedEntity()
        {
            var entityConfig = RestStep.RestSettings.EntityRecognitionConfiguration;

            var recognizedEntities = entityConfig.Entities.Select((entity, i) =>
            {
                if (i != EntityIndex)
                {
                    return entity;
                }

                return entity with { CategoryModel = CategoryViewModel.ToDomainModel() };
            }).ToArray();

            var updatedEntityConfig = entityConfig with
            {
                Entities = recognizedEntities
            };

            RestStep.RestSettings = RestStep.RestSettings with { EntityRecognitionConfiguration = updatedEntityConfig };
        }

        private IRestStep RestStep => (IRestStep)_pipeline[StepId];
    }
}
