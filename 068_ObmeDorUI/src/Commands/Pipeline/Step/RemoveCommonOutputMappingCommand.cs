/*
 * Removes the mapping for one template column on a common output step, naming the column by its
 * database name. The step is looked up by StepId, and the work runs inside the validation runner.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    [UsedInTypeScript]
    public class RemoveCommonOutputMappingCommand : ICommand
    {
        private readonly IValidationRunner _validationRunner;
        private readonly IPipeline _pipeline;

        public RemoveCommonOutputMappingCommand(IValidationRunner validationRunner, 
            IPipeline pipeline)
        {
            _validationRunner = validationRunner;
            _pipeline = pipeline;
        }

        public Guid StepId { get; set; }
        public string TemplateColumnName { get; set; }

        public void Execute()
        {
            _validationRunner.RunAndValidate(InnerExecute);
        }

        public void Revert()
        {
            throw new NotImplementedException();
        }

        private ICommonOutputStep CommonOutputStep => (ICommonOutputStep) _pipeline[StepId];

        private void InnerExecute()
        {
            // Unlike the column-removal command, nothing here checks that TemplateColumnName
            // exists. The name is wrapped in a DatabaseName and passed straight to UnmapColumn.
            CommonOutputStep.CommonOutputTransformSettings.UnmapColumn(new DatabaseName(TemplateColumnName));
        }
    }
}
