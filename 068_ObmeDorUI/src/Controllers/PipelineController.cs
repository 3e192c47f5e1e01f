/*
 * Exposes a single pipeline to the client as JSON endpoints: analytics, warehouse keys and
 * properties, column descriptions, parameters and the pipeline view model itself. Two actions
 * return view models that were injected already built. The others call a factory with the injected
 * pipeline, adding the model, the warehouse operation context or the parameter provider where that
 * factory takes them. The whole controller carries a Read lock attribute.
 */
using ObmeDor.UI.Models.Step;
using Autofac.AttributeExtensions;
using NodaTime;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Web.Http;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
	[TypeScriptService]
	[ResourceController]
	[Lock(LockType.Read)]
	public class PipelineController : Controller
	{
		/// <summary>
		/// This is the pipeline every factory call here works on; the model and the warehouse
		/// context are only passed along to factories.
		/// </summary>
		private readonly IPipeline pipeline;
		private readonly IReadOnlyModel model;
		private readonly IWarehouseOperationContext warehouseOperationContext;

		/// <summary>
		/// This view model and pipelineAnalyticsViewModel arrive finished through the constructor,
		/// and Load and PipelineAnalytics return them as they are, so no work is done per call.
		/// </summary>
		private readonly PipelineViewModel pipelineViewModel;
		private readonly IPipelineParameterSummaryViewModelFactory pipelineParameterSummaryViewModelFactory;
		private readonly Models.Step.IColumnAnalyticsViewModelFactory columnAnalyticsViewModelFactory;
		private readonly PipelineAnalyticsViewModel pipelineAnalyticsViewModel;
		private readonly IPipelineWarehouseKeysViewModelFactory pipelineWarehouseKeysViewModelFactory;
		private readonly IPipelineWarehousePropertiesViewModelFactory pipelineWarehousePropertiesViewModelFactory;
		private readonly IColumnTranslationViewModelFactory columnTranslationViewModelFactory;
		private readonly IPipelineParametersProvider parameterProvider;

		public PipelineController
		(
			IPipeline pipeline,
			IReadOnlyModel model,
			IWarehouseOperationContext warehouseOperationContext,
			PipelineViewModel pipelineViewModel,
			IPipelineParameterSummaryViewModelFactory pipelineParameterSummaryViewModelFactory,
			Models.Step.IColumnAnalyticsViewModelFactory columnAnalyticsViewModelFactory,
			PipelineAnalyticsViewModel pipelineAnalyticsViewModel,
			IPipelineWarehouseKeysViewModelFactory pipelineWarehouseKeysViewModelFactory,
			IPipelineWarehousePropertiesViewModelFactory pipelineWarehousePropertiesViewModelFactory,
			IColumnTranslationViewModelFactory columnTranslationViewModelFactory,
			IPipelineParametersProvider parameterProvider
		)
		{
			this.pipeline = pipeline;
			this.model = model;
			this.warehouseOperationContext = warehouseOperationContext;

			this.pipelineViewModel = pipelineViewModel;
			this.pipelineParameterSummaryViewModelFactory = pipelineParameterSummaryViewModelFactory;
			this.columnAnalyticsViewModelFactory = columnAnalyticsViewModelFactory;
			this.pipelineAnalyticsViewModel = pipelineAnalyticsViewModel;
			this.pipelineWarehouseKeysViewModelFactory = pipelineWarehouseKeysViewModelFactory;
			this.pipelineWarehousePropertiesViewModelFactory = pipelineWarehousePropertiesViewModelFactory;
			this.columnTranslationViewModelFactory = columnTranslationViewModelFactory;
			this.parameterProvider = parameterProvider;
		}

		/// <summary>Returns a list of ColumnAnalyticsViewModels for the pipeline.</summary>
		public JsonNetResult<IEnumerable<Models.Step.ColumnAnalyticsViewModel>> ColumnAnalytics()
		{
			// Unlike the other factory calls, this one also receives the parameter provider
			// together with the pipeline.
			return JsonNetResult.Create(columnAnalyticsViewModelFactory.CreateAllColumnAnalyticsViewModels(pipeline, parameterProvider));
		}

		/// <summary>Returns a PipelineAnalyticsViewModel for the pipeline.</summary>
		public JsonNetResult<PipelineAnalyticsViewModel> PipelineAnalytics()
		{
			return JsonNetResult.Create(pipelineAnalyticsViewModel);
		}

		/// <summary>Returns a list of ColumnReferenceViewModels for the pipeline.</summary>
		public JsonNetResult<IEnumerable<Models.Step.ColumnReferenceViewModel>> AdditionalWarehouseKeys()
		{
			return JsonNetResult.Create(pipelineWarehouseKeysViewModelFactory.CreateViewModel(pipeline));
		}

		/// <summary>Returns a list of ColumnTranslationViewModel for the pipeline.</summary>
		public JsonNetResult<IEnumerable<ColumnTranslationViewModel>> ColumnDescriptions()
		{
			return JsonNetResult.Create(columnTranslationViewModelFactory.CreateAllColumnDescriptionViewModels(pipeline));
		}

		/// <summary>Returns a PipelineViewModel for the pipeline.</summary>
		public JsonNetResult<PipelineViewModel> Load()
		{
			return JsonNetResult.Create(pipelineViewModel);
		}

		/// <summary>Returns PipelineWarehousePropertiesViewModel from the current PipelinePlan for the pipeline.</summary>
		public JsonNetResult<PipelineWarehousePropertiesViewModel> PipelineWarehouseProperties()
		{
			// This call needs the warehouse operation context as well as the pipeline.
			// CancellationToken.None means an aborted request does not stop the factory's work.
			return JsonNetResult.Create(pipelineWarehousePropertiesViewModelFactory.Create(pipeline, warehouseOperationContext, CancellationToken.None));
		}

		/// <summary>Returns ParameterSummaryViewModels from the pipeline.</summary>
		public JsonNetResult<IEnumerable<ParameterSummaryViewModel>> Parameters()
		{
			// The summaries are sorted by Name with the default comparer. AsEnumerable turns the
			// IOrderedEnumerable back into an IEnumerable so the inferred JsonNetResult type
			// matches the declared return type.
			return JsonNetResult.Create(pipelineParameterSummaryViewModelFactory.CreateViewModel(pipeline, model).OrderBy(p => p.Name).AsEnumerable());
		}
	}
}
