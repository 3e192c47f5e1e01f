/*
 * Records a model-processing run as a loggable activity. It creates the publish, warehouse and
 * cube child activities up front, each with itself as parent, and builds its detail list only when
 * asked. Details and DetailsForTelemetry both put the model-level details first, followed by the
 * derived ones. They differ only in the warehouse entry: telemetry gets just the total space,
 * while the normal view also lists each pipeline's name and space. Derived details are read fresh
 * from the collector's cache and the task repository on every access.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.Resources;
using Pelvazo.Time.Formatting;

namespace ObmeDor.UI.Processing.Activities
{
	public class ProcessModelActivity : Activity, IParentActivity
	{
		/// <summary>
		/// Snapshot of warehouse space, holding the total chosen in BuildActivityWarehouseInfo plus
		/// one entry per pipeline.
		/// </summary>
		private class ProcessModelActivityWarehouseInfo
		{
			public ProcessModelActivityWarehouseInfo(long spaceUsed,
			                                         ProcessModelActivityPipelineInfo[] pipelines)
			{
				SpaceUsed = spaceUsed;
				Pipelines = pipelines;
			}

			/// <summary>
			/// Json.NET writes this property under the key "Space Used" rather than under the
			/// property name.
			/// </summary>
			[JsonProperty("Space Used")]
			public long SpaceUsed { get; }

			public ProcessModelActivityPipelineInfo[] Pipelines { get; }
		}

		private class ProcessModelActivityPipelineInfo
		{
			public ProcessModelActivityPipelineInfo(string name, long spaceUsed)
			{
				Name = name;
				SpaceUsed = spaceUsed;
			}

			public string Name { get; }

			[JsonProperty("Space Used")]
			public long SpaceUsed { get; }
		}

		private readonly ModelProcessWorkItem _workItem;
		private readonly IReadOnlyModel _model;
		private readonly IModelResource _modelResource;
		private readonly ProcessOptions _processOptions;
		private readonly IProcessWarehouseInfoCollector _processWarehouseInfoCollector;

		private readonly IProcessOptionsSummaryFormatter _processOptionsSummaryFormatter;
		private readonly IBackgroundTaskRepository _backgroundTaskRepository;
		private readonly IFindPublishedModelResource _findPublishedModelResource;

		public ProcessModelActivity(ModelProcessWorkItem workItem,
		                            IReadOnlyModel model,
		                            IModelResource modelResource,
		                            IProcessWarehouseInfoCollector processWarehouseInfoCollector,
		                            ProcessOptions processOptions,
		                            IProcessOptionsSummaryFormatter processOptionsSummaryFormatter,
		                            IBackgroundTaskRepository backgroundTaskRepository,
		                            IFindPublishedModelResource findPublishedModelResource)
		{
			_workItem = workItem;
			_model = model;
			_modelResource = modelResource;
			_processWarehouseInfoCollector = processWarehouseInfoCollector;
			_processOptions = processOptions;
			_processOptionsSummaryFormatter = processOptionsSummaryFormatter;
			_backgroundTaskRepository = backgroundTaskRepository;
			_findPublishedModelResource = findPublishedModelResource;
			
			// The children are created once here, so the getters below always return the same
			// objects; script activities are instead made new on each CreateProcessScriptActivity
			// call.
			PublishModelActivity = new PublishModelActivity(this);
			ProcessWarehouseActivity = new ProcessWarehouseActivity(this);
			ProcessCubeActivity = new ProcessCubeActivity(this);
		}

		public PublishModelActivity PublishModelActivity { get; }
		public ProcessWarehouseActivity ProcessWarehouseActivity { get; }
		public ProcessCubeActivity ProcessCubeActivity { get; }

		public ProcessScriptActivity CreateProcessScriptActivity() => new ProcessScriptActivity(this);

		public override IReadOnlyList<IActivityDetail> Details
		{
			// Builds a new list on each read, with the model details first and the derived ones
			// after.
			get { return InheritedDetails.Concat(DerivedDetails()).ToList(); }
		}

		public override IReadOnlyList<IActivityDetail> DetailsForTelemetry
		{
			get { return InheritedDetails.Concat(DerivedDetails(forTelemetry: true)).ToList(); }
		}

		/// <summary>
		/// This is an iterator, so each step runs only when the caller enumerates it; ToList in the
		/// getters forces that. The order is fixed: options, trigger, optional warehouse info,
		/// optional queued time.
		/// </summary>
		private IEnumerable<IActivityDetail> DerivedDetails(bool forTelemetry = false)
		{
			yield return new ActivityDetail(
				"Process Options",
				_processOptionsSummaryFormatter.Format(_processOptions));
			// A null trigger becomes an empty string, so this entry is always present.
			yield return new ActivityDetail(
				"Trigger",
				_workItem.Trigger ?? string.Empty);

			// Warehouse info is left out until the collector has cached something; nothing here
			// starts a collection.
			if (_processWarehouseInfoCollector.CachedInfo != null)
			{
				var warehouseInfo = BuildActivityWarehouseInfo(
					_processWarehouseInfoCollector.CachedInfo);


				// Telemetry gets only the total and leaves out pipeline names.
				yield return new ActivityDetail(
					"Warehouse Info",
					forTelemetry
						? SummarizedActivityWarehouseInfo(warehouseInfo)
						: DetailedActivityWarehouseInfo(warehouseInfo));
			}

			// When the repository gives no task for this id, QueuedTime is simply omitted.
			var task = _backgroundTaskRepository[_workItem.TaskId];
			if (task != null)
			{
				// The queued timestamp is written as ISO 8601 text.
				yield return new ActivityDetail("QueuedTime", task.QueuedTime.ToIso8601());
			}
		}

		private static IActivityDetailValue SummarizedActivityWarehouseInfo(
			ProcessModelActivityWarehouseInfo warehouseInfo)
		{
			return new ComplexActivityDetailValue(new List<IActivityDetail>()
			{
				new ActivityDetail("Space Used", warehouseInfo.SpaceUsed)
			});
		}

		private static IActivityDetailValue DetailedActivityWarehouseInfo(
			ProcessModelActivityWarehouseInfo warehouseInfo)
		{
			// Pipelines become a group holding one complex value per pipeline, in the same order
			// as the snapshot array.
			return new ComplexActivityDetailValue(new List<IActivityDetail>
			{
				new ActivityDetail("Space Used", warehouseInfo.SpaceUsed),
				new ActivityDetail(
					"Pipelines",
					new ActivityDetailValueGroup(warehouseInfo.Pipelines
					                                          .Select(PipelineDetailValue)
					                                          .ToList()))
			});
		}

		private static ComplexActivityDetailValue PipelineDetailValue(
			ProcessModelActivityPipelineInfo pipelineInfo)
		{
			return new ComplexActivityDetailValue(new List<IActivityDetail>
			{
				new ActivityDetail("Name", pipelineInfo.Name),
				new ActivityDetail("Space Used", pipelineInfo.SpaceUsed)
			});
		}

		private static ProcessModelActivityWarehouseInfo
			BuildActivityWarehouseInfo(ModelProcessWarehouseInfo modelProcessWarehouseInfo)
		{
			// The total follows CountByAllocatedSpace: allocated space when it is true, used space
			// otherwise.
			var spaceUsed = modelProcessWarehouseInfo.CountByAllocatedSpace
				                ? ModelProcessWarehouseInfo.ComputeTotalAllocated(modelProcessWarehouseInfo)
				                : ModelProcessWarehouseInfo.ComputeTotalUsed(modelProcessWarehouseInfo);

			// Each pipeline and its space record map to a name and a size. The per-pipeline size
			// always comes from Total.Used, even when the total above counts allocated space.
			var pipelines = modelProcessWarehouseInfo.PipelinesSpaceUsed
			                                         .Select(BuildPipelineInfoModel)
			                                         .ToArray();

			return new ProcessModelActivityWarehouseInfo(
				spaceUsed,
				pipelines);
		}

		private static ProcessModelActivityPipelineInfo BuildPipelineInfoModel(
			IPipeline pipeline,
			PipelineSpaceUsed spaceUsed)
		{
			// The name is the display name's default-culture value.
			return new ProcessModelActivityPipelineInfo(pipeline.Name.Display.DefaultCultureValue,
			                                            spaceUsed.Total.Used.Value);
		}

		public override User User => _workItem.RunAs;

		public override string Name => "Process Model";

		/// <summary>
		/// A new provider is built on each read, keyed by this activity's Id; child activities
		/// reach these details through IParentActivity.
		/// </summary>
		public IReadOnlyList<IActivityDetail> InheritedDetails
		{
			get
			{
				return new ModelActivityDetailsProvider(_model,
				                                        _modelResource,
				                                        Id,
				                                        _findPublishedModelResource).Details;
			}
		}
	}
}
