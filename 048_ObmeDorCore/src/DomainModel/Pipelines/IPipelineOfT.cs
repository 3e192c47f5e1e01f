/*
 * A pipeline whose Loader has a known type. The out modifier makes it covariant, so an IPipeline
 * of a derived loader type can be used as an IPipeline of ILoader.
 */
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipeline<out TLoader> : IPipeline, IHasDependencies<IPipeline>, IDomainObject, IHasDomainId
		where TLoader : ILoader
	{
		TLoader Loader { get; }
	}
}
