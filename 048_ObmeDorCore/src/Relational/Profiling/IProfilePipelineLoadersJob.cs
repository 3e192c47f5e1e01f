/*
 * A job that exposes its work as a read-only list of ProfilePipelineLoaderJobGroup entries, which
 * callers can inspect.
 */
using System.Collections.Generic;
using System.Reactive;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IProfilePipelineLoadersJob : IJob
	{
		IReadOnlyList<ProfilePipelineLoaderJobGroup> ProfilePipelineJobGroups { get; }
	}
}
