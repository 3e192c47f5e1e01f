/*
 * Lists the model's measure-group pipelines for the client, sorted by display name, each with its
 * resource id and the names of the measure-filtered dimension pipelines it has no cube
 * relationship to. Load returns an empty list for a warehouse-only model; otherwise it fetches the
 * measure-filtered dimension pipelines once and CreateViewModel compares each group against that
 * shared list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Security;
using ObmeDor.UI.Helper;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
	public record MeasureGroupsViewModel(
		System.Guid ResourceId,
		string Name,
		IReadOnlyList<string> UnrelatedMeasureFilteredDimensionPipelineNames);

	/// <summary>
	/// Provides list of measure groups.
	/// </summary>
	[Pelvazo.Web.Core.Lock(Pelvazo.Web.Core.Controllers.LockType.ReadLock)]
	[ResourceController]
	public class MeasureGroupsController : Controller
	{
		readonly IReadOnlyModel _model;
		readonly IMeasureFilteredDimensionPipelinesProvider _measureFilteredDimensionPipelinesProvider;
		private readonly IModelRole _modelRole;
		readonly IPipelineProvider _pipelineProvider;
		readonly IModelCubeDimensionsProvider _modelCubeDimensionsProvider;
		private readonly IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;

		/// <summary>
		/// Initializes a new instance of the <see cref="MeasureGroupsController"/> class.
		/// </summary>
		public MeasureGroupsController(IReadOnlyModel model, IMeasureFilteredDimensionPipelinesProvider measureFilteredDimensionPipelinesProvider, IModelRole modelRole, IPipelineProvider pipelineProvider, IModelCubeDimensionsProvider modelCubeDimensionsProvider, IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
		{
			_model = model;
			_measureFilteredDimensionPipelinesProvider = measureFilteredDimensionPipelinesProvider;
			_modelRole = modelRole;
			_pipelineProvider = pipelineProvider;
			_modelCubeDimensionsProvider = modelCubeDimensionsProvider;
			_warehouseOnlyModelJudge = warehouseOnlyModelJudge;
		}

		/// <summary>
		/// Loads this instance.
		/// </summary>
		public JsonNetResult<IEnumerable<MeasureGroupsViewModel>> Load()
		{
			if (_warehouseOnlyModelJudge.IsWarehouseOnly())
			{
				return JsonNetResult.Create(Enumerable.Empty<MeasureGroupsViewModel>());
			}

			// ToList means the provider runs once; the list is then enumerated again for every
			// measure group in CreateViewModel.
			var measureFilteredDimensionPipelines =
				_measureFilteredDimensionPipelinesProvider.GetMeasureFilteredDimensionPipelines(_model, _modelRole, _modelCubeDimensionsProvider).ToList();

			// Only pipelines with MeasureGroupEnabled appear, and the sort runs on the view
			// model's Name, which is the derived pipeline's default-culture display name.
			return JsonNetResult.Create<IEnumerable<MeasureGroupsViewModel>>(_model.AllPipelines.Where(p => p.Analytics.MeasureGroupEnabled)
				.Select(measureGroupPipeline => CreateViewModel(measureGroupPipeline, measureFilteredDimensionPipelines)).OrderBy(m => m.Name));
		}

		private MeasureGroupsViewModel CreateViewModel(IPipeline measureGroupPipeline, IEnumerable<IPipeline> measureFilteredDimensionPipelines)
		{
			// Removes every filtered pipeline that one of this group's cube relationships resolves
			// to as its primary key; with filtered A, B and C and a relationship resolving to B, A
			// and C remain.
			var unrealtedMeasureFilteredDimensionPipelines = measureFilteredDimensionPipelines.Except(
				measureGroupPipeline.CubeRelationships().Select(cr => cr.ResolvePrimaryKey()).NotNull()).Select(p => p.Name.Display.DefaultCultureValue); 

			// The resource id comes from the provider's state looked up by the pipeline's Id, not
			// from the pipeline itself.
			return new MeasureGroupsViewModel(_pipelineProvider.FindPipelineStateById(measureGroupPipeline.Id).ResourceId, measureGroupPipeline.DerivedPipelineName.Display.DefaultCultureValue, unrealtedMeasureFilteredDimensionPipelines.ToList());
		}
	}
}
