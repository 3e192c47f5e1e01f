/*
 * Stores a new SQL statement and its pipeline reference tokens on one SQL step's state, then marks
 * the statement as changed. StepId, SqlStatement and Tokens are required when the command is
 * built, and Execute runs the update inside the validation runner. A token whose Id matches a
 * pipeline in the model gets a fresh reference state. Any other token reuses the step's existing
 * token with the same name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;


namespace ObmeDor.UI.Commands.Pipeline
{
    public class SqlTransformSetStatementCommand : ICommand
    {
        private readonly IPipeline _pipeline;
        private readonly IValidationRunner _validationRunner;
        private readonly IReadOnlyModel _model;
        private readonly IPipelineReferenceStateFactory _stateFactory;

        public SqlTransformSetStatementCommand(IPipeline pipeline, IValidationRunner validationRunner, IReadOnlyModel model, IPipelineReferenceStateFactory stateFactory)
        {
            _pipeline = pipeline;
            _validationRunner = validationRunner;
            _model = model;
            _stateFactory = stateFactory;
        }

        public required Guid StepId { get; set; }

        public required string SqlStatement { get; set; }

        public required IEnumerable<PipelineReferenceViewModel> Tokens { get; set; }

        public void Execute()
        {
            _validationRunner.RunAndValidate(ExecuteWithValidation);
        }

        public void Revert()
        {
        }



        private void ExecuteWithValidation()
        {
            // First throws if no step state has StepId. The cast throws if that step's state is
            // not a SqlStepState.
            SqlStatementSettings sqlStepState = ((SqlStepState)_pipeline.State.Steps.First(s => s.Id == StepId)).SqlStatementSettings;
            sqlStepState.Statement = SqlStatement;
            // ToArray runs every lookup before the assignment takes place.
            // GetPipelineFromReference therefore still sees the previous tokens when it falls back
            // to one by name.
            sqlStepState.Tokens = Tokens.Select(t => GetPipelineFromReference(t, sqlStepState)).ToArray();
            sqlStepState.StatementHasChanged = true;
        }

        private IPipelineReferenceState GetPipelineFromReference(PipelineReferenceViewModel reference, SqlStatementSettings sqlStatementSettingsState)
        {
            var hasPipeline = _model.AllPipelines.Any(p => (Guid)p.Id == reference.Id);

            if (hasPipeline == false)
            {
                // When no pipeline in the model has the reference's Id, the step's current token
                // with the same name is reused. First throws if no such token exists.
                return sqlStatementSettingsState.Tokens.First(t => t.Name == reference.Name);
            }

            // The earlier Any check guarantees at least one match here. Single still throws if
            // more than one pipeline shares the Id.
            return _stateFactory.CreateReferenceState(_model.AllPipelines.Single(p => (Guid)p.Id == reference.Id));
        }
    }
}
