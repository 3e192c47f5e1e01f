/*
 * Checks how the pipelines chosen for a processing run are resolved against the model. The
 * selection is filtered out of the model's own pipeline list, so the output follows the model's
 * order. An id the model lacks throws only when the sequence is enumerated, not when the object is
 * built. Three mocked pipelines with random ids form the model, and a helper builds process
 * options that differ only in the pipeline ids.
 */
using System;
using System.Linq;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.Processing;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ProcessedPipelinesTests
{
    private static readonly IPipeline Sales = Pipeline(), Orders = Pipeline(), Customers = Pipeline();
    private static readonly IReadOnlyModel Model = Mock.Of<IReadOnlyModel>(m => m.AllPipelines == new[] { Sales, Orders, Customers });

    [Fact]
    public void A_run_processes_the_selected_pipelines_in_the_models_order()
    {
        var selected = new ProcessedPipelines(Model, Options(Customers.Id, Sales.Id));

        // Customers was selected before Sales, yet Sales comes first because the model lists it
        // first.
        Assert.Equal(new[] { Sales, Customers }, selected.ToArray());
    }

    [Fact]
    public void A_configuration_naming_a_pipeline_the_model_no_longer_has_is_refused_when_the_run_reads_it()
    {
        var selected = new ProcessedPipelines(Model, Options(Sales.Id, new DomainObjectId(Guid.NewGuid())));

        // Construction above succeeded, and the exception surfaces only once ToArray enumerates.
        Assert.Throws<MissingPipelineException>(() => selected.ToArray());
    }

    private static IPipeline Pipeline() => Mock.Of<IPipeline>(p => p.Id == new DomainObjectId(Guid.NewGuid()));

    /// <summary>
    /// Only the pipeline id list varies between tests, and every other option is fixed.
    /// </summary>
    private static ProcessOptions Options(params DomainObjectId[] pipelines) =>
        new(false, false, true, false, false, true, false, false, false, false, ProcessDataLoadType.Default, 4, 4,
            pipelines, false, Array.Empty<ProcessScriptId>(), true, Array.Empty<DomainObjectId>(), true,
            Array.Empty<CompanyValue>(), true, false, false);
}
