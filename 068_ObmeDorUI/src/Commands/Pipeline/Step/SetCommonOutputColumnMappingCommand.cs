/*
 * Maps an input column of a common output step onto a template column. The input column is found
 * by id in the step's input schema, and its id is passed to MapColumn together with the template
 * column's database name.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    [UsedInTypeScript]
    public class SetCommonOutputColumnMappingCommand : ICommand
    {
        private readonly IValidationRunner _validationRunner;
        private readonly IPipeline _pipeline;

        public SetCommonOutputColumnMappingCommand(IValidationRunner validationRunner, 
            IPipeline pipeline)
        {
            _validationRunner = validationRunner;
            _pipeline = pipeline;
        }

        public Guid StepId { get; set; }
        public string TemplateColumnName { get; set; }
        public string InColumnId { get; set; }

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
            // Matching is exact string equality on the id value. First throws
            // InvalidOperationException when no input column has InColumnId, so an unknown id
            // fails before any mapping is made. The found column's own Id is passed on, not a new
            // ColumnId built from the string.
            var matchingColumn = CommonOutputStep.InputSchema.Columns
                .First(c => c.Id.Value == InColumnId);

            CommonOutputStep.CommonOutputTransformSettings.MapColumn(matchingColumn.Id, new DatabaseName(TemplateColumnName));
        }
    }
}
