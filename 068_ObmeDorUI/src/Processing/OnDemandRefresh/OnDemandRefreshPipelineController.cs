/*
 * Reports, for one pipeline, why on-demand refresh is unsupported and which parts it would skip,
 * returned as a JSON result. The pipeline and the evaluator come in through the constructor, and
 * the action only turns the evaluator's output into view-model form.
 */
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Query.ModelLinking;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Processing.OnDemandRefresh
{
	[Lock(LockType.Read)]
	[TypeScriptService]
	[ResourceController]
	public class OnDemandRefreshPipelineController : Controller
	{
		private readonly IPipeline _pipeline;
		private readonly PipelineOnDemandRefreshSupportEvaluator _supportEvaluator;
		
		public OnDemandRefreshPipelineController(IPipeline pipeline,
		                                         PipelineOnDemandRefreshSupportEvaluator
			                                         pipelineOnDemandRefreshSupportEvaluator)
		{
			_pipeline = pipeline;
			_supportEvaluator = pipelineOnDemandRefreshSupportEvaluator;
		}

		public JsonNetResult<PipelineOnDemandRefreshSupportSummary> OnDemandRefreshReasons()
		{
			// The evaluator returns both reason lists together as one tuple, which is split here.
			var (unsupported, skip) = _supportEvaluator.CalculateOnDemandRefreshSupport(_pipeline);
			var unsupportedReasons = unsupported;
			var skipReasons = skip;

			// Each domain reason is converted by name into the matching view-model reason type,
			// with unsupported reasons first and skip reasons second.
			return JsonNetResult.Create(
				new PipelineOnDemandRefreshSupportSummary(
					unsupportedReasons.Select(r => r.ConvertByName<UnsupportedOnDemandRefreshViewModelReason>()),
					skipReasons.Select(r => r.ConvertByName<SkipOnDemandRefreshViewModelReason>())));
		}
	}
}
