/*
 * Applies a SQL step's expression. It runs a preview job for the expression, reads the columns of
 * the preview's result table into the step's detected schema and, if the expression stays valid,
 * updates dependent data. That update seeds analytics for new columns, cascades the step's output
 * columns and clears orphaned input columns in the next step. Validity is held in
 * HydratedSqlStatementSettings. Apply marks it valid first, and a preview error or a
 * WarehouseException marks it invalid with a message, which stops the remaining work. Returned
 * columns are matched by name, ignoring case, first against the step's input schema and then
 * against the schema detected before this run.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.SqlGraph;
using ObmeDor.Core.Analytics.AnalyticsPopulation;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  public class SqlStepExpressionApplier : ISqlStepExpressionApplier
  {
    private readonly IValidatingPublishSqlPreviewJobFactory publishSqlPreviewJobFactory;
    private readonly IPreviewJobErrorMessageGenerator previewJobErrorMessageGenerator;
    private readonly ISqlExpressionPreviewErrorMessageProvider sqlExpressionPreviewErrorMessageProvider;
    private readonly IWarehouseOperationContext warehouseOperationContext;
    private readonly ISqlStepColumnFactory sqlStepColumnFactory;
    private readonly IColumnAnalyticsPopulator columnAnalyticsPopulator;
    private readonly IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader;
    private readonly IRemoveOrphanedInputColumnsUpdater removeOrphanedColumnsUpdater;
    private readonly ILogger logger;

    public SqlStepExpressionApplier(
      IValidatingPublishSqlPreviewJobFactory publishSqlPreviewJobFactory,
      IPreviewJobErrorMessageGenerator previewJobErrorMessageGenerator,
      ISqlExpressionPreviewErrorMessageProvider sqlExpressionPreviewErrorMessageProvider,
      IWarehouseOperationContext warehouseOperationContext,
      ISqlStepColumnFactory sqlStepColumnFactory,
      IColumnAnalyticsPopulator columnAnalyticsPopulator,
      IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader,
      IRemoveOrphanedInputColumnsUpdater removeOrphanedColumnsUpdater,
      ILogger logger)
    {
      this.publishSqlPreviewJobFactory = publishSqlPreviewJobFactory;
      this.previewJobErrorMessageGenerator = previewJobErrorMessageGenerator;
      this.sqlExpressionPreviewErrorMessageProvider = sqlExpressionPreviewErrorMessageProvider;
      this.warehouseOperationContext = warehouseOperationContext;
      this.sqlStepColumnFactory = sqlStepColumnFactory;
      this.columnAnalyticsPopulator = columnAnalyticsPopulator;
      this.addAndUpdateColumnStepCascader = addAndUpdateColumnStepCascader;
      this.removeOrphanedColumnsUpdater = removeOrphanedColumnsUpdater;
      this.logger = logger;
    }

    public async Task Apply(IPipeline pipeline, ISqlStep step, CancellationToken cancellationToken)
    {
      // The old detected schema is captured before the preview can replace it. It is needed both
      // to match returned columns and to tell which of them are new.
      var previousSchema = step.HydratedSqlStatementSettings.DetectedSchema;
      // Resetting to valid means a failure from an earlier run does not stick; only an error in
      // this run marks the step invalid again.
      step.HydratedSqlStatementSettings.MarkStateAsValid();
      await PreviewSqlAndUpdateSchema(pipeline, step, previousSchema, cancellationToken).ConfigureAwait(false);
      // On an invalid expression, DetectedSchema has not been replaced. Analytics, later steps and
      // the next step's inputs are then left as they were.
      if (step.HydratedSqlStatementSettings.ExpressionStatus == SqlExpressionStatus.Invalid) {
        return;
      }
      // Analytics for new columns are filled in before the output columns are cascaded.
      PopulateAnalyticsOnNewColumns(pipeline, step, previousSchema);
      AddAndUpdateOutputColumns(pipeline, step);
      CleanupOrphanedInputColumnsInSubsequentStep(pipeline, step);
    }

    private async Task PreviewSqlAndUpdateSchema(IPipeline pipeline, ISqlStep step, IPipelineTableSchema previousSchema,
      CancellationToken cancellationToken)
    {
      var job = await PreviewSqlExpression(pipeline, step, cancellationToken).ConfigureAwait(false);
      // The generator's message takes priority. The preview job's own exception is used only when
      // the generator returns null.
      var error = GetJobErrors(job);
      if (error != null) {
        step.HydratedSqlStatementSettings.MarkStateAsInvalid(error);
        logger.Verbose("Error applying sql step: {Error}", error);
        return;
      }
      // The schema is read from the table that the preview produced.
      UpdateSchema(step, job.PreviewJob.PreviewSqlExpressionJob.PreviewResult.TableId, previousSchema, cancellationToken);
    }

    private async Task<
      IValidatingPreviewJob<ITransformPreviewRuleSet, IPreviewPipelineStepSqlExpressionJob>>
      PreviewSqlExpression(
        IPipeline pipeline, ISqlStep step, CancellationToken cancellationToken)
    {
      var job = publishSqlPreviewJobFactory.CreatePublishSqlStepExpressionPreviewJob(
        pipeline, step, warehouseOperationContext);
      await job.RunAsync(logger, cancellationToken).ConfigureAwait(false);
      return job;
    }

    private string? GetJobErrors(
      IValidatingPreviewJob<ITransformPreviewRuleSet, IPreviewPipelineStepSqlExpressionJob> job)
    {
      var error = previewJobErrorMessageGenerator.CreateErrorMessage(
        job,
        sqlExpressionPreviewErrorMessageProvider);
      if (error != null) {
        return error;
      }
      if (job.PreviewJob.PreviewSqlExpressionJob.Exception != null) {
        return GetInvalidSqlMessage(job.PreviewJob.PreviewSqlExpressionJob.Exception);
      }
      return null;
    }

    private void UpdateSchema(ISqlStep step, ITableId tableId, IPipelineTableSchema previousSchema,
      CancellationToken cancellationToken)
    {
      try {
        // Only WarehouseException is caught here; any other exception from the query propagates
        // out of Apply.
        var table = warehouseOperationContext.CommandExecutor.ExecuteTableQuery(new QSelect(tableId), cancellationToken);
        // The new schema is built from the returned table's columns in their order. Each column is
        // either an updated copy of a known column or a newly created one.
        step.HydratedSqlStatementSettings.DetectedSchema = new PipelineTableSchema(
          table.Schema.Columns.Select(dataRowColumn => CreateColumn(dataRowColumn, step, previousSchema))
        );
      } catch (WarehouseException ex) {
        step.HydratedSqlStatementSettings.MarkStateAsInvalid(GetInvalidSqlMessage(ex));
      }
    }

    private static string GetInvalidSqlMessage(Exception ex)
    {
      return UpdaterExceptionText.ApplySqlStepExpression_SqlException.FormatWith(
        ex.Message
      );
    }

    private IColumn CreateColumn(DataRowColumn dataRowColumn, IStep step,
      IPipelineTableSchema? previousSchema)
    {
      var columnName = new DatabaseName(dataRowColumn.ColumnName);
      var existingColumn = ExistingColumn(columnName, step, previousSchema);
      if (existingColumn != null) {
        // A known column is cloned with the returned data type converted to the modeller's type,
        // rather than rebuilt.
        var updateOptions = new ColumnUpdateOptions {
          DataType = dataRowColumn.DataType.ToModellerType()
        };
        // The lookup ignores case, so the returned name can differ from the stored one. In that
        // case the clone also takes the returned database name.
        if (existingColumn.Name.Database != columnName) {
          updateOptions.NameUpdateOptions.DatabaseOptions = DatabaseNameUpdateOptions.CreateForDatabase(columnName);
        }
        return existingColumn.CloneAndUpdate(updateOptions);
      }
      // A name found in neither schema gets a fresh column from the SQL step column factory.
      return sqlStepColumnFactory.Create(step, dataRowColumn);
    }

    private void PopulateAnalyticsOnNewColumns(IPipeline pipeline, ISqlStep step,
      IPipelineTableSchema previousSchema)
    {
      // A column is new when its database name matches nothing in the input schema or in the
      // previous detected schema.
      var newColumns = step.HydratedSqlStatementSettings.DetectedSchema.Columns
        .Where(c => ExistingColumn(c.Name.Database, step, previousSchema) == null).ToArray();
      foreach (var c in newColumns) {
        // Any existing analytics entry for the id is cleared before the populator fills it.
        pipeline.Analytics[c.Id] = null;
        columnAnalyticsPopulator.Populate(c, step.DataInfo, pipeline.CubeRelationships, pipeline.Analytics);
      }
    }

    private static IColumn? ExistingColumn(DatabaseName columnName, IStep step, IPipelineTableSchema? previousSchema)
    {
      // The input schema's match wins over the previous schema's. previousSchema may be null.
      return step.InputSchema.GetColumnByNameIgnoreCase(columnName) ??
        previousSchema.Safe(s => s.GetColumnByNameIgnoreCase(columnName));
    }

    private void AddAndUpdateOutputColumns(IPipeline pipeline, IStep step)
    {
      // Every column of the step's resulting schema is passed on, not only the new ones.
      var columns = step.GetSchema().Columns;
      addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumns(
        columns.Select(c => c.Id).ToArray(), step, pipeline);
    }

    private void CleanupOrphanedInputColumnsInSubsequentStep(IPipeline pipeline, IStep step)
    {
      removeOrphanedColumnsUpdater.RemoveOrphanedColumnsInSubsequentStep(step, pipeline);
    }
  }
}
