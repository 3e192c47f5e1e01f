/*
 * Refreshes a changed column on the pipeline's first step, using the loader's staging schema as
 * that step's preceding schema.
 */
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    public class ChangeColumnInitialStepUpdater : IChangeColumnInitialStepUpdater
    {
        private readonly IPipeline _pipeline;

        public ChangeColumnInitialStepUpdater(IPipeline pipeline)
        {
            _pipeline = pipeline;
        }

        public void ChangeColumnOnInitialStep(Relational.ColumnId columnId)
        {
            // LINQ First throws if the pipeline has no steps.
            Steps.IStep initialStep = _pipeline.Steps.First();
            new UpdateInputSchemaStepUpdater().Update(initialStep,
                _pipeline.Loader.StagingSchema,
                columnId);
        }
    }
}
