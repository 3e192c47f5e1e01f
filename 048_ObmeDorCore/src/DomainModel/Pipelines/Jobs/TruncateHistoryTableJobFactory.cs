/*
 * Single-instance factory that builds history truncation jobs from its own table-id generator and
 * history-step provider, together with the caller's start date, pipeline and command executor.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

[SingleInstance(As = new[] { typeof(ITruncateHistoryTableJobFactory) })]
internal class TruncateHistoryTableJobFactory : ITruncateHistoryTableJobFactory
{
    private readonly IProcessTableIdGenerator tableIdGenerator;
    private readonly IHistoryStepProvider historyStepProvider;

    public TruncateHistoryTableJobFactory(IProcessTableIdGenerator tableIdGenerator, IHistoryStepProvider historyStepProvider)
    {
        this.tableIdGenerator = tableIdGenerator;
        this.historyStepProvider = historyStepProvider;
    }

    public ITruncateHistoryTableJob Create(DateTime startDate, IPipeline pipeline, IWarehouseCommandExecutor commandExecutor)
    {
        // ToLocalTime converts a Utc or Unspecified start date to local time and leaves a Local
        // value unchanged, so the delete compares against a local-time literal.
        return new TruncateHistoryTableJob(startDate.ToLocalTime(), pipeline, commandExecutor, tableIdGenerator, historyStepProvider);
    }
}
