/*
 * Runs a pipeline job that asks the injected column adder to add a data source column to the
 * pipeline it was built for. The adder works synchronously, so the job ends as soon as that call
 * returns.
 */
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Jobs;
using Serilog;
using System.Threading;

namespace ObmeDor.ModelUpdating.Jobs;

public class AddPipelineDataSourceColumnJob : PipelineJob, IAddPipelineDataSourceColumnJob
{
    private readonly IDataSupplierColumnsAdder _dataSupplierColumnsAdder;
    private readonly IPipeline _pipeline;

    public AddPipelineDataSourceColumnJob(IPipeline pipeline, IDataSupplierColumnsAdder dataSupplierColumnsAdder) :base(pipeline)
    {
        _dataSupplierColumnsAdder = dataSupplierColumnsAdder;
        // The pipeline goes both to the base job and into this field; the field is what the action
        // hands to the adder.
        _pipeline = pipeline;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        // The logger and cancellation token are not used, and a completed task is returned once
        // the adder finishes.
        _dataSupplierColumnsAdder.AddDataSourceColumn(_pipeline);
        return Task.CompletedTask;
    }
}
