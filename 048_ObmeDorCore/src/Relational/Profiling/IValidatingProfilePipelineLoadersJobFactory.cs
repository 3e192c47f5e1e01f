/*
 * Creates the validating wrapper job. It takes the same pipeline list type as the plain profile
 * loaders factory, so callers can choose whether to include the validation step.
 */
using Pelvazo.Collections;
using Pelvazo.Primitives;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IValidatingProfilePipelineLoadersJobFactory
	{
		IValidatingProfilePipelineLoadersJob CreateJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines);
	}
}
