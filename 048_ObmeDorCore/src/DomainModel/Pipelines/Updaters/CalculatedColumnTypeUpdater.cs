/*
 * Works out the data type of a calculated column by running a SQL preview of the pipeline step and
 * reading back the schema of the result table. The status is first reset to Untested, then the
 * preview runs. Job failures or rule messages become an error status. Only when there is no error
 * is the output column's type read and the status set to Valid. Warehouse errors from either the
 * job or the later schema query go through the same handler, which also logs them.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class CalculatedColumnTypeUpdater : ICalculatedColumnTypeUpdater
    {
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IValidatingPublishSqlPreviewJobFactory _publishSqlPreviewJobFactory;
        private readonly IPreviewJobErrorMessageGenerator _previewJobErrorMessageGenerator;
        private readonly ISqlExpressionPreviewErrorMessageProvider _sqlExpressionPreviewErrorMessageProvider;
        private readonly ILogger               _logger;

        public CalculatedColumnTypeUpdater(IWarehouseOperationContext warehouseOperationContext,
            IValidatingPublishSqlPreviewJobFactory publishSqlPreviewJobFactory,
            IPreviewJobErrorMessageGenerator previewJobErrorMessageGenerator,
            ISqlExpressionPreviewErrorMessageProvider sqlExpressionPreviewErrorMessageProvider,
            ILogger logger)
        {
            _warehouseOperationContext = warehouseOperationContext;
            _publishSqlPreviewJobFactory = publishSqlPreviewJobFactory;
            _previewJobErrorMessageGenerator = previewJobErrorMessageGenerator;
            _sqlExpressionPreviewErrorMessageProvider = sqlExpressionPreviewErrorMessageProvider;
            _logger = logger;
        }

        public async Task UpdateCalculatedColumnDataType(
            IPipeline pipeline,
            Guid stepId,
            IHydratedCalculationSettings settings, CancellationToken cancellationToken)
        {
            // Clears any earlier Valid or error status, so the result reflects only this run.
            settings.Status = CalculationStatus.Untested;
            var completedJob = await PreviewCalculation(pipeline, stepId,
                settings.OutputColumnId, cancellationToken).ConfigureAwait(false);

            HandleJobError(completedJob, settings);
            // HandleJobError sets an error status when the preview fails. In that case the type is
            // not read, and DetectedDataType keeps its previous value.
            if (settings.Status.AsErrorOrNone().Any()) return; // We have an error

            DetectAndUpdateDataType(settings, completedJob, cancellationToken);
        }

        async Task<IValidatingPreviewJob<ITransformPreviewRuleSet, IPreviewPipelineStepSqlExpressionJob>>
            PreviewCalculation(
                IPipeline pipeline,
                Guid stepId,
                ColumnId calculationColumnId,
                CancellationToken cancellationToken)
        {
            var previewJob = _publishSqlPreviewJobFactory.CreatePublishCalculationColumnPreviewJob(
                pipeline, stepId, calculationColumnId,
                _warehouseOperationContext);
            // The job runs with the static Serilog logger, not the injected _logger.
            await previewJob.RunAsync(Serilog.Log.Logger, cancellationToken)
                .ConfigureAwait(false);
            return previewJob;
        }

        private void DetectAndUpdateDataType(
            IHydratedCalculationSettings settings,
            IValidatingPreviewJob<ITransformPreviewRuleSet, IPreviewPipelineStepSqlExpressionJob> completedJob,
            CancellationToken cancellationToken)
        {
            IDataTableSchema schema;
            try
            {
                // Selects from the table the preview wrote, so the warehouse reports the real
                // types of the calculated columns.
                var select = new QSelect(completedJob.PreviewJob.PreviewSqlExpressionJob.PreviewResult.TableId);
                schema = _warehouseOperationContext.CommandExecutor.ExecuteTableQuery(select, cancellationToken).Schema;
            }
            catch (WarehouseException exception)
            {
                // A failing query becomes a warehouse error status, and detection stops before
                // DetectedDataType or Valid is set.
                HandleInvalidSqlException(settings, exception);
                return;
            }

            // The output column is found in the schema by the database form of the calculation's
            // name, and its SQL type is turned into a modeller type.
            var expressionToApplyDataTypeTo = settings.Name.Database;
            settings.DetectedDataType = schema[schema.Ordinal(
                expressionToApplyDataTypeTo)]
                .DataType.ToModellerType();
            // Valid is set only after a type has been read.
            settings.Status = CalculationStatus.Valid;
        }

        private void HandleInvalidSqlException(IHydratedCalculationSettings settings, WarehouseException ex)
        {
            // The warehouse message is put into the invalid-expression text and also logged at
            // verbose level.
            settings.Status = CalculationError.FromWarehouse(
                UpdaterExceptionText.ApplyExpression_InvalidExpression.FormatWith(ex.Message));
            _logger.Verbose("Error applying calculation: {Error}", ex.Message);
        }

        private void HandleJobError(
            IValidatingPreviewJob<ITransformPreviewRuleSet, IPreviewPipelineStepSqlExpressionJob> job,
            IHydratedCalculationSettings settings)
        {
            // An exception from the job is checked before the rule-set messages, and the message
            // generator is asked only when there is no exception.
            var exception = job.PreviewJob.PreviewSqlExpressionJob.Exception;
            if (exception != null)
            {
                // Warehouse exceptions share the warehouse error path. Any other exception gets
                // the same message text but is marked as unhandled.
                if (exception is WarehouseException ex)
                    HandleInvalidSqlException(settings, ex);
                else
                    settings.Status = CalculationError.FromUnhandledException(
                        UpdaterExceptionText.ApplyExpression_InvalidExpression.FormatWith(
                            exception.Message));
            }
            else
            {
                // A null message means no error, so the status stays Untested and type detection
                // goes on.
                string? errorMessage = _previewJobErrorMessageGenerator.CreateErrorMessage(
                    job, _sqlExpressionPreviewErrorMessageProvider);
                if (errorMessage != null)
                    settings.Status = CalculationError.FromDependency(errorMessage);
            }
        }
    }
}
