/*
 * Decides whether a pipeline needs timestamp columns for incremental loading.
 * TimestampColumnRequired combines the derived warehouse materialization mode with the pipeline's
 * own settings. CreatedTimeColumnRequired builds on that answer and adds a check of the derived
 * incremental load type configuration.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation
{
	public class IncrementalTimestampColumnsRequired : IIncrementalTimestampColumnsRequired
	{
		private readonly IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;
		private readonly IDerivedIncrementalLoadTypeConfiguration _derivedIncrementalLoadTypeConfiguration;

		public IncrementalTimestampColumnsRequired(IWarehouseOnlyModelJudge warehouseOnlyModelJudge, IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration)
		{
			_warehouseOnlyModelJudge = warehouseOnlyModelJudge;
			_derivedIncrementalLoadTypeConfiguration = derivedIncrementalLoadTypeConfiguration;
		}

		public bool TimestampColumnRequired(IPipeline pipeline)
		{
			bool sourceMaterializationModeOk;

			// The switch uses the derived mode, not the pipeline's own MaterializationMode, which
			// only matters for the Table case; any mode not listed throws.
			switch (pipeline.GetDerivedMaterializationMode())
			{
				case WarehouseMaterializationMode.Table:
					// A Table pipeline needs the columns only when warehouse incremental load is
					// on or its own materialization mode is Auto.
					sourceMaterializationModeOk = pipeline.PerformWarehouseIncrementalLoad || pipeline.MaterializationMode == PipelineMaterializationMode.Auto;
					break;
				case WarehouseMaterializationMode.TrackChanges:
					sourceMaterializationModeOk = true;
					break;
				case WarehouseMaterializationMode.View:
					sourceMaterializationModeOk = false;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(pipeline.GetDerivedMaterializationMode));
			}

			// A model that is not warehouse-only always needs the columns; for example, a View
			// pipeline gets false in a warehouse-only model but true otherwise.
			return sourceMaterializationModeOk || !_warehouseOnlyModelJudge.IsWarehouseOnly();
		}

		public bool CreatedTimeColumnRequired(IPipeline pipeline)
		{
			IncrementalLoadTypeConfiguration incrementalLoadTypeConfiguration = _derivedIncrementalLoadTypeConfiguration.Get(pipeline);

			// The created-time column is also needed when either the default or the quick
			// incremental type is Add, even if no timestamp column is required.
			return TimestampColumnRequired(pipeline) ||
					incrementalLoadTypeConfiguration.DefaultIncrementalType == IncrementalLoadType.Add ||
					incrementalLoadTypeConfiguration.QuickIncrementalType == IncrementalLoadType.Add;
		}
	}
}
