/*
 * Declares a contract that turns a pipeline's hierarchy analytics into a cube hierarchy, using its
 * schema and translations.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.CubeModelBuilders
{
	public interface IDimensionHierarchyGenerator
	{
		CHierarchy Generate(
			IPipeline pipeline,
			IPipelineTableSchema pipelineSchema,
			IHierarchyAnalytics hierarchy,
			IDerivedColumnTranslations derivedColumnTranslations);
	}
}
