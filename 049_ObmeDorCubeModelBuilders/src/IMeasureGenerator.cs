/*
 * Declares a contract that builds a pipeline's cube measures: one per analytics-bearing column,
 * plus a single count measure derived from the pipeline schema.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.CubeModelBuilders
{
	public interface IMeasureGenerator
	{
		CColumnMeasure GenerateColumnMeasure(
			IPipeline pipeline,
			IColumnWithAnalytics column,
			IDerivedColumnTranslations derivedColumnTranslations,
			bool useBareDisplayNamesForMeasures);

		ICubeMeasure GenerateCountMeasure(IPipeline pipeline, IPipelineTableSchema pipelineSchema);
	}
}
