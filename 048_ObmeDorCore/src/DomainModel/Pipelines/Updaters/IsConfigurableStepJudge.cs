/*
 * Answers whether a pipeline step is configurable by dispatching on its kind; every kind is
 * configurable except the one handled by the cdm branch.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [SingleInstance(As = new System.Type[] { typeof(IIsConfigurableStepJudge) })]
    public class IsConfigurableStepJudge : IIsConfigurableStepJudge
    {
        public bool IsConfigurableStep(Steps.IStep step)
        {
            // Match takes one handler per step kind by position, so a lambda's position, not its
            // parameter name, decides which kind it covers.
            return step.Match(
                (initialMapping) => true,
                (initialPassthrough) => true,
                (mapping) => true,
                (sql) => true,
                (union) => true,
                (aggregate) => true,
                (unpivot) => true,
                (history) => true,
                (cdm) => false,
                (classification) => true,
                (rest) => true,
                (forecasting) => true);
        }
    }
}
