/*
 * Declares a contract that builds one cube hierarchy level from a hierarchy's analytics, a level,
 * the pipeline schema and translations.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.CubeModelBuilders
{
	public interface IDimensionHierarchyLevelGenerator
	{
		CHierarchyLevel GenerateLevel(
			IPipeline pipeline,
			IPipelineTableSchema pipelineSchema,
			IHierarchyAnalytics hierarchyAnalytics,
			HierarchyLevel level,
			IDerivedColumnTranslations derivedColumnTranslations);
	}
}
