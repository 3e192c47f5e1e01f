/*
 * Defines the kinds of pipeline dependency, a lookup from a pipeline to the pipelines that depend
 * on it, and a provider that builds that lookup.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public enum PipelineDependencyType
	{
		Loader = 0,

		DataType = 1,

		Step = 2,

		Calculation = 3,

		Lookup = 4,

		HistoryRelationship = 5
	}

	public interface IPipelineDependentsLookup
	{
		IReadOnlyList<IPipeline> DependentsForPipeline(IPipeline pipeline);
	}

	public interface IPipelineDependentsLookupProvider
	{
		IPipelineDependentsLookup BuildPipelineDependentsLookup();
	}
}
