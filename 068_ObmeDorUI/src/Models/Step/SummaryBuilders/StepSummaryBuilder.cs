using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    /// <summary>
    /// One step's node in a pipeline summary (BasePipelineResourceSummaryBuilder lists one per step): a table of its
    /// general rows (step type...), the rows of its kind (SQL, union, aggregate) and its new, deleted and changed columns.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IStepSummaryBuilder) })]
    public class StepSummaryBuilder : IStepSummaryBuilder
    {
        private readonly IStepPropertiesSummaryBuilder stepPropertiesSummaryBuilder;
        private readonly IConcreteStepSummaryBuilder concreteStepSummaryBuilder;
        private readonly IStepSchemaSummaryBuilder stepSchemaSummaryBuilder;

        public StepSummaryBuilder(IStepPropertiesSummaryBuilder stepPropertiesSummaryBuilder,
            IConcreteStepSummaryBuilder concreteStepSummaryBuilder,
            IStepSchemaSummaryBuilder stepSchemaSummaryBuilder)
        {
            this.stepPropertiesSummaryBuilder = stepPropertiesSummaryBuilder;
            this.concreteStepSummaryBuilder = concreteStepSummaryBuilder;
            this.stepSchemaSummaryBuilder = stepSchemaSummaryBuilder;
        }

        public StepNode Build(IStepState step, IPipelineTableSchema stepSchema, PipelineSummaryContext context)
        {
            return new StepNode(step.Id, step.Name, new TableNode(
                stepPropertiesSummaryBuilder.Build(step)
                    .Concat(concreteStepSummaryBuilder.Build(step, context))
                    .Concat(stepSchemaSummaryBuilder.Build(step, stepSchema, context))));
        }
    }
}
