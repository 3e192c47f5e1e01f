/*
 * A job tied to one pipeline that exposes a warehouse exception, marked CanBeNull, for callers to
 * inspect once it has run.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IProfileLoaderJob : IJob
	{
		IPipeline Pipeline { get; }
		[CanBeNull] WarehouseException Exception { get; }
	}
}
