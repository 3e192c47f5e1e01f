/*
 * Clears the template set on a common output step. The step is looked up by StepId and handed to
 * the template updater's Clear inside the validation runner.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    [UsedInTypeScript]
    public class ClearCommonOutputDefinitionResourceCommand : ICommand
    {
        private readonly IValidationRunner _validationRunner;
        private readonly IPipeline _pipeline;
        private readonly Core.DomainModel.Pipelines.Updaters.ICommonOutputStepSetTemplateUpdater _templateUpdater;

        public ClearCommonOutputDefinitionResourceCommand(IValidationRunner validationRunner, 
            IPipeline pipeline, 
            Core.DomainModel.Pipelines.Updaters.ICommonOutputStepSetTemplateUpdater templateUpdater)
        {
            _validationRunner = validationRunner;
            _pipeline = pipeline;
            _templateUpdater = templateUpdater;
        }

        public Guid StepId { get; set; }

        public void Execute()
        {
            _validationRunner.RunAndValidate(InnerExecute);
        }

        private void InnerExecute()
        {
            _templateUpdater.Clear(CommonOutputStep);
        }
        
        /// <summary>
        /// The cast throws InvalidCastException when StepId names a step that is not a common
        /// output step. The lookup happens each time InnerExecute runs, not at construction.
        /// </summary>
        private ICommonOutputStep CommonOutputStep => (ICommonOutputStep) _pipeline[StepId];

        public void Revert()
        {
            throw new NotImplementedException();
        }
    }
}
