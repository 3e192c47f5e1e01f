/*
 * Creates a new SetupWarehouseIncrementalJob for the supplied pipelines on each call and holds no
 * state of its own.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Jobs
{
	// ReSharper disable once ClassNeverInstantiated.Global
	internal class SetupWarehouseIncrementalJobFactory : ISetupWarehouseIncrementalJobFactory
	{
		public ISetupWarehouseIncrementalJob CreateJob(IReadOnlyList<IPipeline> pipelines)
		{
			return new SetupWarehouseIncrementalJob(pipelines);
		}
	}
}
