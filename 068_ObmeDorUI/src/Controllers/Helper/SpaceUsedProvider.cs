/*
 * Builds read-only space-usage view models from WarehouseInfo figures, one for the published
 * model's warehouse and one for a single pipeline within it. Both providers return null when there
 * is no published resource or no matching warehouse data. They wrap the figures in
 * OverflowSafeExecute, so an OverflowException while computing one figure caps that figure at
 * long.MaxValue instead of failing the whole view.
 */
using ObmeDor.UI.DataSources.ViewModels;
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.UI.DataLimits;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Primitives;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Controllers.Helper
{
	[SingleInstance]
	public class ModelWarehouseSpaceUsedProvider
	{
		private readonly IModelDataLimitInfoProvider _modelDataLimitInfoProvider;

		public ModelWarehouseSpaceUsedProvider(IModelDataLimitInfoProvider modelDataLimitInfoProvider)
		{
			_modelDataLimitInfoProvider = modelDataLimitInfoProvider;
		}

		/// <summary>
		/// Reads the published resource once per call; because the caller supplies the provider,
		/// the one shared instance can serve different models.
		/// </summary>
		public ModelWarehouseSpaceUsedViewModel GetSpaceUsedViewModel(IPublishedModelResourceProvider publishedModelResourceProvider)
		{
			var publishedModelResource = publishedModelResourceProvider.GetPublishedModelResource();
			var warehouseInfo = publishedModelResource?.WarehouseInfo;
			if (warehouseInfo == null || publishedModelResource == null)
			{
				return null;
			}

			var modelDataLimitInfo = _modelDataLimitInfoProvider.CalculateUsageSafe(publishedModelResource);

			// LastKnownSize is used when present, otherwise Used; for example, LastKnownSize null
			// and Used 500 gives 500.
			var overall = OverflowSafeExecute(() => warehouseInfo.LastKnownSize ?? warehouseInfo.Used);
			var reserved = OverflowSafeExecute(() => warehouseInfo.Reserved);
			// LINQ Sum over long values throws OverflowException when the total exceeds the range
			// of long, and OverflowSafeExecute turns that into long.MaxValue.
			var customObjects = OverflowSafeExecute(() => warehouseInfo.CustomObjects.Sum(p => p.Used));
			// The warehouse tables figure totals each pipeline's size, again preferring
			// LastKnownSize, and adds the shared rest tables.
			var warehouseTables = OverflowSafeExecute(() =>
			                                          warehouseInfo.Pipelines.Sum(p => p.LastKnownSize ?? p.Used) +
			                                          warehouseInfo.SharedRestTables.Used);
			var systemTables = warehouseInfo.SystemTables.Used;
			var snapshotTables = warehouseInfo.SnapshotTables.Used;
			var unusedSpace = OverflowSafeExecute(() => warehouseInfo.UnusedSpace);
			// Stays null when no current limit is known, and is passed on to the view model as
			// null.
			var limit = modelDataLimitInfo.CurrentLimitMb?.Value;

			return new ModelWarehouseSpaceUsedViewModel(overall,
			                                            warehouseTables,
			                                            systemTables,
			                                            customObjects,
			                                            snapshotTables,
			                                            reserved,
			                                            warehouseInfo.CountByAllocatedSpace,
			                                            unusedSpace,
			                                            limit,
			                                            warehouseInfo.RequestedLimitMb);
		}

		/// <summary>
		/// Only overflow is absorbed, as long.MaxValue; any other exception still propagates.
		/// </summary>
		private static long OverflowSafeExecute(Func<long> getResult)
		{
			try
			{
				return getResult();
			}
			catch (OverflowException)
			{
				return long.MaxValue;
			}
		}
	}

	public class PipelineWarehouseSpaceUsedProvider
	{
		private readonly IPublishedModelResourceProvider _publishedModelResourceProvider;

		public PipelineWarehouseSpaceUsedProvider(IPublishedModelResourceProvider publishedModelResourceProvider)
		{
			_publishedModelResourceProvider = publishedModelResourceProvider;
		}

		public PipelineWarehouseSpaceUsedViewModel GetSpaceUsed(IPipeline pipeline)
		{
			// Matches by the pipeline's Id value. The result is null if there is no published
			// resource, no warehouse info, or no entry for this pipeline.
			var pipelineResource = _publishedModelResourceProvider.GetPublishedModelResource()?.WarehouseInfo?.Pipelines.FirstOrDefault(p => p.Id ==pipeline.Id.Value);
			if (pipelineResource == null)
			{
				return null;
			}

			// Each area (staging, history, rest, warehouse, preview, processing) is read on its
			// own, so one overflowing figure does not lose the others.
			var overall = OverflowSafeExecute(() => pipelineResource.LastKnownSize ?? pipelineResource.Used);
			var staging = OverflowSafeExecute(() => pipelineResource.Staging.Used);
			var history = OverflowSafeExecute(() => pipelineResource.History.Used);
			var rest = OverflowSafeExecute(() => pipelineResource.Rest.Used);
			var warehouse = OverflowSafeExecute(() => pipelineResource.Warehouse.Used);
			var preview = OverflowSafeExecute(() => pipelineResource.Preview.Used);
			var processing = OverflowSafeExecute(() => pipelineResource.Processing.Used);
			return new PipelineWarehouseSpaceUsedViewModel(overall, staging, history, rest, warehouse, preview, processing);
		}

		private static long OverflowSafeExecute(Func<long> getResult)
		{
			try
			{
				return getResult();
			}
			catch (OverflowException)
			{
				return long.MaxValue;
			}
		}
	}
}
