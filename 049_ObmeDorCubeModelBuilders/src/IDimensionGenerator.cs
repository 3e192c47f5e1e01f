/*
 * Declares a contract that builds a dimension from a model and pipeline.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.CubeModelBuilders
{
	public interface IDimensionGenerator
	{
		Dimension Generate(IReadOnlyModel model, IPipeline pipeline);
	}
}
