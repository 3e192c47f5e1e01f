/*
 * Points a common output step at a template resource. The factory turns ResourceId into a template
 * reference, and the template updater applies it to the step found by StepId. Both calls happen
 * inside the validation runner, so the reference is built only when Execute runs.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    [UsedInTypeScript]
    public class SetCommonOutputDefinitionResourceCommand : ICommand
    {
        private readonly IValidationRunner _validationRunner;
        private readonly IPipeline _pipeline;
        private readonly ICommonOutputStepSetTemplateUpdater _templateUpdater;
        private readonly ICommonOutputStepTemplateReferenceFactory _commonOutputStepTemplateReferenceFactory;

        public SetCommonOutputDefinitionResourceCommand(IValidationRunner validationRunner, 
            IPipeline pipeline, 
            ICommonOutputStepSetTemplateUpdater templateUpdater, 
            ICommonOutputStepTemplateReferenceFactory commonOutputStepTemplateReferenceFactory)
        {
            _validationRunner = validationRunner;
            _pipeline = pipeline;
            _templateUpdater = templateUpdater;
            _commonOutputStepTemplateReferenceFactory = commonOutputStepTemplateReferenceFactory;
        }

        public Guid StepId { get; set; }
        public Guid ResourceId { get; set; }

        public void Execute()
        {
            _validationRunner.RunAndValidate(InnerExecute);
        }

        public void Revert()
        {
            throw new NotImplementedException();
        }

        private void InnerExecute()
        {
            // Arguments are evaluated left to right, so the step lookup and cast run before
            // GetReference. A wrong StepId therefore throws before the factory is called.
            _templateUpdater.Update(CommonOutputStep, _commonOutputStepTemplateReferenceFactory.GetReference(ResourceId));
        }
        
        /// <summary>
        /// Casts to ICommonOutputStep; a step of any other type throws InvalidCastException.
        /// </summary>
        private ICommonOutputStep CommonOutputStep => (ICommonOutputStep) _pipeline[StepId];
    }
}
