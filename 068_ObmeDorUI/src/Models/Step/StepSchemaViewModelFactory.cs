/*
 * Picks the schema factory for a step's concrete type and returns its schema. Every step other
 * than the two initial kinds gets the schema of the step just before it in the pipeline as its
 * input side. The initial steps get the system-columns provider instead. Each call creates a new
 * per-step factory, so nothing is cached between calls.
 */
using ObmeDor.UI.Models.OutColumn;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.Step
{
    public class StepSchemaViewModelFactory
    {
        /// <summary>
        /// These dependencies are handed to every per-step factory; only the initial-step factories
        /// also receive the system-columns provider.
        /// </summary>
        private IOutColumnViewModelFactory _outColumnViewModelFactory;
        private IColumnViewModelFactory _columnViewModelFactory;
        private IPelvazoSystemColumnsProvider _pelvazoSystemColumnsProvider;

        public StepSchemaViewModelFactory(IOutColumnViewModelFactory outColumnViewModelFactory, IColumnViewModelFactory columnViewModelFactory, IPelvazoSystemColumnsProvider pelvazoSystemColumnsProvider)
        {
            _outColumnViewModelFactory = outColumnViewModelFactory;
            _columnViewModelFactory = columnViewModelFactory;
            _pelvazoSystemColumnsProvider = pelvazoSystemColumnsProvider;
        }

        /// <summary>
        /// Looks up the step by id, then matches on its interface. The previous step's schema is
        /// computed only inside the chosen branch, so initial steps never ask for a predecessor.
        /// </summary>
        public SchemaModel CreateSchema(IPipeline pipeline, System.Guid stepId)
        {
            var step = pipeline[stepId];

            return step.Match(
                (IInitialMappingStep initialMapping) => new InitialStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, initialMapping, pipeline, _pelvazoSystemColumnsProvider).CreateSchema(),
                (IInitialPassThroughStep initialPassthrough) => new InitialStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, initialPassthrough, pipeline, _pelvazoSystemColumnsProvider).CreateSchema(),
                (IMappingStep mapping) => new MappingStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, mapping, GetPreviousStepSchema(pipeline, step), pipeline).CreateSchema(),
                (ISqlStep sql) => new SqlStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, sql, GetPreviousStepSchema(pipeline, step), pipeline).CreateSchema(),
                (IUnionStep union) => new UnionStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, union, GetPreviousStepSchema(pipeline, step), pipeline).CreateSchema(),
                (IAggregateStep aggregate) => new AggregateStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, aggregate, GetPreviousStepSchema(pipeline, step), pipeline).CreateSchema(),
                (IUnpivotStep unpivot) => new UnpivotStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, unpivot, GetPreviousStepSchema(pipeline, step), pipeline).CreateSchema(),
                (IHistoryStep history) => new HistoryStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, history, GetPreviousStepSchema(pipeline, step), pipeline).CreateSchema(),
                (ICommonOutputStep commonOutputStep) => new CommonOutputStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, commonOutputStep, GetPreviousStepSchema(pipeline, step), pipeline).CreateSchema(),
                (IClassificationStep classification) => new ClassificationStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, classification, GetPreviousStepSchema(pipeline, step), pipeline).CreateSchema(),
                (IRestStep rest) => new Rest.RestStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, rest, GetPreviousStepSchema(pipeline, step), pipeline).CreateSchema(),
                (IForecastingStep forecasting) => new Forecasting.ForecastingStepSchemaViewModelFactory(_outColumnViewModelFactory, _columnViewModelFactory, forecasting, GetPreviousStepSchema(pipeline, step), pipeline).CreateSchema()
            );
        }

        /// <summary>
        /// The input side for a non-initial step is the output schema of its immediate predecessor.
        /// </summary>
        private static IPipelineTableSchema GetPreviousStepSchema(IPipeline pipeline, IStep step)
        {
            return GetPreviousStep(pipeline, step.Id).GetSchema();
        }

        /// <summary>
        /// Finds the step's position in pipeline.Steps and returns the entry one before it; e.g.
        /// for the third step (index 2) it returns index 1. This relies on the step not being
        /// first, which the initial-step branches avoid by never calling it.
        /// </summary>
        private static IStep GetPreviousStep(IPipeline pipeline, System.Guid stepId)
        {
            var idx = pipeline.Steps.IndexOf(s => s.Id == stepId);
            return pipeline.Steps[idx - 1];
        }
    }
}
