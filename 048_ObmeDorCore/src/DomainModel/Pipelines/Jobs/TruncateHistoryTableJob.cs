/*
 * Deletes history rows for one pipeline's history step when their revision start is earlier than a
 * given date. The job finds the pipeline's history step, derives the history table id and checks
 * that the table exists. It then runs a DELETE filtered on the revision start column and logs the
 * number of rows removed. A pipeline with no history step, or a table that does not exist yet, is
 * skipped silently. A WarehouseException is stored, which puts the job in error; the job's error
 * behavior is always Fail.
 */
using System;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Built through TruncateHistoryTableJobFactory, which converts the start date to local time,
/// rather than registered automatically.
/// </summary>
[NoAutomaticRegistration]
internal class TruncateHistoryTableJob : Job, ITruncateHistoryTableJob
{
    private readonly DateTime deleteStartDate;
    private readonly IPipeline pipeline;
    private readonly IWarehouseCommandExecutor commandExecutor;
    private readonly IProcessTableIdGenerator tableIdGenerator;
    private readonly IHistoryStepProvider historyStepProvider;

    public TruncateHistoryTableJob(
        DateTime deleteStartDate,
        IPipeline pipeline,
        IWarehouseCommandExecutor commandExecutor,
        IProcessTableIdGenerator tableIdGenerator,
        IHistoryStepProvider historyStepProvider)
    {
        this.deleteStartDate = deleteStartDate;
        this.pipeline = pipeline;
        this.commandExecutor = commandExecutor;
        this.tableIdGenerator = tableIdGenerator;
        this.historyStepProvider = historyStepProvider;
    }

    public WarehouseException? WarehouseException { get; private set; }

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        var step = historyStepProvider.GetHistoryStep(pipeline);

        // Pipelines without a history step have nothing to truncate, and the job finishes without
        // error.
        if (step == null)
        {
            return;
        }

        try
        {
            var historyTableId = tableIdGenerator.CreateHistoryTableId(step);

            // Checking existence first avoids issuing a DELETE against a history table that has
            // not been created.
            if (commandExecutor.TableExists(historyTableId, cancellationToken))
            {
                var recordCount = TruncateHistory(historyTableId, step);

                logger.ForContext("Pipeline", pipeline.Name.Display)
                   .ForContext("Step", step.Name)
                   .ForContext("StartDate", DeleteStartDate)
                   .Information(
                        "Deleted {Count} rows from history table {HistoryTableName}",
                        recordCount,
                        historyTableId.PhysicalName);
            }
        }
        catch (WarehouseException e)
        {
            // The step is non-null here, because the null case returned before the try block.
            logger.Warning(e, "Failed to truncate history table {PipelineId} {StepId}", pipeline.Id, step.Id);
            WarehouseException = e;
        }
    }

    private long TruncateHistory(HistoryTableId historyTableId, IHistoryStep historyStep)
    {
        // The QTable is used only to qualify the revision start column in the constraint.
        var sourceTable = new QTable(historyTableId);

        var deleteQuery = new QDelete(historyTableId);

        // Rows are kept when their revision start is at or after DeleteStartDate; only strictly
        // earlier revisions are deleted.
        deleteQuery.AddConstraint(
            new QTwoExpressionConstraint(
                new QColumn(historyStep.HistorySettings.RevisionStartColumnSettings.Name.Database) { Table = sourceTable },
                ConstraintOperator.LessThan,
                new QLiteral(new SqlDateTimeDataType(), DeleteStartDate)));
        // The delete runs with CancellationToken.None, so the job's token is not passed on once
        // the delete has been issued; the returned count is the number of affected rows.
        return commandExecutor.ExecuteNonQuery(deleteQuery, CancellationToken.None);
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override bool IsInError => WarehouseException != null;

    public DateTime DeleteStartDate => deleteStartDate;
}
