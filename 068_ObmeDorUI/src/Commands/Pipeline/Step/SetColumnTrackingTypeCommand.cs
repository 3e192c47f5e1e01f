/*
 * Sets how one column's history is tracked on a history step. The column id and the chosen
 * ColumnTrackingType are passed to the step inside the validation runner.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    [UsedInTypeScript]
    public class SetColumnTrackingTypeCommand : ICommand
    {
        private readonly IPipeline _pipeline;
        private readonly IValidationRunner _validationRunner;

        public SetColumnTrackingTypeCommand(IPipeline pipeline, 
            IValidationRunner validationRunner)
        {
            _pipeline = pipeline;
            _validationRunner = validationRunner;
        }

        public Guid StepId { get; set; }
        public string ColumnId { get; set; }
        public ColumnTrackingType TrackingType { get; set; }

        public void Execute()
        {
            _validationRunner.RunAndValidate(InnerExecute);
        }

        /// <summary>
        /// The as-cast targets the concrete HistoryStep class. If StepId names any other step, or a
        /// step implemented by another class, the ?. skips the call and the command does nothing,
        /// with no exception.
        /// </summary>
        private void InnerExecute()
        {
            (_pipeline[StepId] as HistoryStep)?.UpdateColumnTrackingType(new ColumnId(ColumnId),
                TrackingType);
        }

        public void Revert()
        {
            throw new NotImplementedException();
        }
    }
}
