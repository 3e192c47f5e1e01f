using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.IncrementalLoad
{
	/// <summary>
	/// Picks the updater for a pipeline's load kind: a warehouse table that can only be fully loaded
	/// (a static full load reason for the pipeline and schema) has its stored timestamp cleared, any
	/// other records the new timestamp so the next run can load incrementally.
	/// </summary>
	[SingleInstance(As = new[] {typeof(IWarehouseIncrementalLoadTimestampRepositoryUpdaterFactory)})]
	public class WarehouseIncrementalLoadTimestampRepositoryUpdaterFactory : IWarehouseIncrementalLoadTimestampRepositoryUpdaterFactory
	{
		private readonly IWarehouseFullLoadReasonProvider _fullLoadReasonProvider;

		public WarehouseIncrementalLoadTimestampRepositoryUpdaterFactory(IWarehouseFullLoadReasonProvider fullLoadReasonProvider)
		{
			_fullLoadReasonProvider = fullLoadReasonProvider;
		}

		public IWarehouseIncrementalLoadTimestampRepositoryUpdater CreateIncrementalLoadTimestampRepositoryUpdater(IPipeline pipeline,
			WarehouseTableSchema schema)
		{
			if (_fullLoadReasonProvider.GetStaticFullLoadReason(pipeline, schema) != null)
			{
				return new FullLoadTimestampRepositoryUpdater();
			}

			return new TimestampIncrementalLoadTimestampRepositoryUpdater();
		}
	}
}
