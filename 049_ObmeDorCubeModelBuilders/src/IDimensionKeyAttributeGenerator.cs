/*
 * Declares a contract that builds a pipeline's key dimension attribute from its schema and derived
 * column translations.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.CubeModelBuilders
{
	public interface IDimensionKeyAttributeGenerator
	{
		DimensionAttribute Generate(
			IPipeline pipeline,
			IPipelineTableSchema pipelineSchema,
			IDerivedColumnTranslations derivedColumnTranslations);
	}
}
