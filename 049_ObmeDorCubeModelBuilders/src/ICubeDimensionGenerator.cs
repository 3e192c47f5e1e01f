/*
 * Declares a contract that builds a cube dimension from a model together with either a pipeline or
 * one of several relationship kinds, one overload per source type.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.CubeModelBuilders
{
	public interface ICubeDimensionGenerator
	{
		CubeDimension Generate(IReadOnlyModel model, IPipeline pipeline);
		CubeDimension Generate(IReadOnlyModel model, IResolvedReportingRelationship cubeRelationship);
		CubeDimension Generate(IReadOnlyModel model, ResolvedReferenceRelationship cubeRelationship);
		CubeDimension Generate(IReadOnlyModel model, SmartRegularRelationship relationship);

		CubeDimension Generate(IReadOnlyModel model, SmartReferenceRelationship
				relationship);
	}
}
