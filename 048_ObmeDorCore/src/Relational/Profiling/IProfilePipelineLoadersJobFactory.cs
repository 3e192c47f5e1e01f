/*
 * Creates a profile-pipeline-loaders job for a list of pipelines whose loader type is
 * IFromDataSourceTableLoader.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;
using System.Collections.Generic;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IProfilePipelineLoadersJobFactory
	{
		IProfilePipelineLoadersJob CreateJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines);
	}
}
