/*
 * Declares a contract that builds dimension attributes for a pipeline's schema, either from a
 * single column with its attribute analytics or from one level of a natural hierarchy. The
 * hierarchy level gets two separate attributes, one for the level itself and one for its ordering.
 * Every method takes the derived column translations so that captions can be resolved.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.CubeModelBuilders
{
	public interface IDimensionAttributeGenerator
	{
		DimensionAttribute Generate(
			IPipeline pipeline,
			IPipelineTableSchema schema,
			IColumn column,
			IAttributeAnalytics analytics,
			IDerivedColumnTranslations derivedColumnTranslations);

		DimensionAttribute GenerateNaturalHierarchyLevelAttribute(
			IPipeline pipeline,
			IPipelineTableSchema schema,
			IHierarchyAnalytics hierarchyAnalytics,
			HierarchyLevel level,
			IDerivedColumnTranslations derivedColumnTranslations);

		DimensionAttribute GenerateNaturalHierarchyOrderByAttribute(
			IPipeline pipeline,
			IPipelineTableSchema schema,
			IHierarchyAnalytics hierarchyAnalytics,
			HierarchyLevel level,
			IDerivedColumnTranslations derivedColumnTranslations);
	}
}
