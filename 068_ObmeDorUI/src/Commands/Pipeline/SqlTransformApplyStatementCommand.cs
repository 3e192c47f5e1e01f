/*
 * Applies the SQL statement stored on one SQL step of the pipeline, asynchronously and inside the
 * validation runner. The caller sets StepId, and Execute hands the pipeline and that step to the
 * ISqlStepExpressionApplier.
 */
using System.Linq;

using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;


namespace ObmeDor.UI.Commands.Pipeline
{
    [UsedInTypeScript]
    public class SqlTransformApplyStatementCommand : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IValidationRunner _validationRunner;
        private readonly ISqlStepExpressionApplier _applier;

        public SqlTransformApplyStatementCommand(IPipeline pipeline,
                                                 IValidationRunner validationRunner,
                                                 ISqlStepExpressionApplier applier)
        {
            _pipeline = pipeline;
            _validationRunner = validationRunner;
            _applier = applier;
        }

        public System.Guid StepId { get; set; }

        public System.Threading.Tasks.Task Execute()
        {
            return _validationRunner.RunAndValidateAsync(ExecuteWithValidation);
        }

        private System.Threading.Tasks.Task ExecuteWithValidation()
        {
            // The as cast yields null in two cases: when no step has StepId, and when the matching
            // step is not an ISqlStep. Both cases end in the StepNotFoundException below.
            var step = _pipeline.Steps.FirstOrDefault(s => s.Id == StepId) as ISqlStep;

            if (step == null)
            {
                throw new StepNotFoundException();
            }

            // Passes CancellationToken.None, so the apply cannot be cancelled from this command.
            return _applier.Apply(_pipeline, step, System.Threading.CancellationToken.None);
        }
    }
}
