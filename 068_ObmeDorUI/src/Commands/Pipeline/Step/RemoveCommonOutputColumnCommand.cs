/*
 * Removes one column from a common output step's input schema. The column is found by its database
 * name rather than its id, then deleted through the step's UpdateInputSchema callback.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UICommon.Validation;
using Pelvazo.Text;
using Pelvazo.Web.Core.Commands;
using StringExtensions = Pelvazo.Text.StringExtensions;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    [UsedInTypeScript]
    public class RemoveCommonOutputColumnCommand : ICommand
    {
        private readonly IValidationRunner _validationRunner;
        private readonly IPipeline _pipeline;

        public RemoveCommonOutputColumnCommand(IValidationRunner validationRunner, 
            IPipeline pipeline)
        {
            _validationRunner = validationRunner;
            _pipeline = pipeline;
        }

        public required Guid StepId { get; set; }
        public required string TemplateColumnName { get; set; }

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
            // The comparison is exact, case-sensitive string equality on the database name. First
            // throws InvalidOperationException if no column matches, before the schema is touched;
            // with several matches, only the first is removed.
            var matchingColumn = CommonOutputStep.InputSchema.Columns
                .First(c => c.Name.Database.Value == TemplateColumnName);

            // The column is found beforehand, so the removal inside the callback targets it by its
            // id.
            CommonOutputStep.UpdateInputSchema((IMutablePipelineTableSchema schema) =>
            {
                schema.Remove(matchingColumn.Id);
            });
        }
    }
}
