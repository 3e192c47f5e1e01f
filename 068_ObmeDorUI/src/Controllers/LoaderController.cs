/*
 * Serves read-only JSON views of the injected pipeline's loader: the selected column ids, the
 * filter and global date filter settings, the source and staging column schemas, and the full
 * loader view model. Every action reads the same pipeline field. Filter, GlobalDateFilter and Load
 * each build a fresh loader view model through loaderViewModelFactory. The schema actions turn
 * column lists into column view models through sourceColumnViewModelFactory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Loader.Filter;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers;

[Lock(LockType.Read)]
[ResourceController]
[TypeScriptService]
public class LoaderController : Controller
{
    readonly IPipeline pipeline;
    readonly LoaderViewModelFactory loaderViewModelFactory;
    readonly ISourceColumnViewModelFactory sourceColumnViewModelFactory;

    public LoaderController(IPipeline pipeline, LoaderViewModelFactory loaderViewModelFactory, ISourceColumnViewModelFactory sourceColumnViewModelFactory)
    {
        this.pipeline = pipeline;
        this.loaderViewModelFactory = loaderViewModelFactory;
        this.sourceColumnViewModelFactory = sourceColumnViewModelFactory;
    }

    public JsonNetResult<IEnumerable<string>> ColumnSelection()
    {
        // The cast assumes the loader implements ILoaderWithColumnSelection; any other loader type
        // makes this line throw an InvalidCastException.
        var selectedColumnIds = ((ILoaderWithColumnSelection)pipeline.Loader).ColumnSelection.ColumnIds;//ColumnSelection as scalable results from several thousands of columns get too big for the raw SourceSchema
        // Only the raw Value of each id is kept, so the client receives a plain list of strings.
        var columnViewModels = selectedColumnIds.Select(id => id.Value);
        return JsonNetResult.Create<IEnumerable<string>>(columnViewModels);
    }

    public JsonNetResult<SourceFilterViewModel> Filter()
    {
        // The whole loader view model is built just to derive the filter settings from it;
        // GlobalDateFilter repeats the same build for its own settings.
        var filter = loaderViewModelFactory.Build(pipeline);
        return JsonNetResult.Create<SourceFilterViewModel>(filter.CreateFilterSettings());
    }

    public JsonNetResult<LoaderGlobalDateFilterSettingsViewModel> GlobalDateFilter()
    {
        var filter = loaderViewModelFactory.Build(pipeline);
        return JsonNetResult.Create<LoaderGlobalDateFilterSettingsViewModel>(filter.CreateGlobalDateFilterSettings());
    }

    public JsonNetResult<IEnumerable<Models.Step.IColumnViewModel>> SourceSchema()
    {
        // Match dispatches on the concrete loader kind with one handler per kind. The table loader
        // reads SourceTableSchema and builds without the pipeline, while the other five read
        // SourceSchema and pass the pipeline along.
        var viewModels = pipeline.Loader.Match<IEnumerable<Models.Step.IColumnViewModel>>(
            dataSourceTableLoader => sourceColumnViewModelFactory.Build(dataSourceTableLoader.SourceTableSchema.Columns),
            dataSourceQueryLoader => sourceColumnViewModelFactory.Build(dataSourceQueryLoader.SourceSchema.Columns, pipeline),
            dateSettingsLoader => sourceColumnViewModelFactory.Build(dateSettingsLoader.SourceSchema.Columns, pipeline),
            dataEntryLoader => sourceColumnViewModelFactory.Build(dataEntryLoader.SourceSchema.Columns, pipeline),
            pipelineLoader => sourceColumnViewModelFactory.Build(pipelineLoader.SourceSchema.Columns, pipeline),
            warehouseQueryLoader => sourceColumnViewModelFactory.Build(warehouseQueryLoader.SourceSchema.Columns, pipeline)
        );

        return JsonNetResult.Create<IEnumerable<Models.Step.IColumnViewModel>>(viewModels);
    }

    public JsonNetResult<IEnumerable<Models.Step.IColumnViewModel>> StagingSchema()
    {
        // Unlike SourceSchema, no dispatch is needed here because the loader type exposes
        // StagingSchema itself.
        var viewModels = sourceColumnViewModelFactory.Build(pipeline.Loader.StagingSchema.Columns, pipeline);

        return JsonNetResult.Create<IEnumerable<Models.Step.IColumnViewModel>>(viewModels);
    }

    public JsonNetResult<LoaderViewModel> Load()
    {
        var viewModel = loaderViewModelFactory.Build(pipeline);

        return JsonNetResult.Create<LoaderViewModel>(viewModel);
    }
}
