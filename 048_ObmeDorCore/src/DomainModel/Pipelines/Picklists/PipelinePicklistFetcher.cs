/*
 * Fetches a pipeline's picklist members by previewing its last step and then querying the preview
 * table. FetchEnumMembers runs PreviewLastStep and turns the job result into rows, a cancellation
 * or a PicklistFetchException. On success GetEnumsFromPreview queries the primary key as value and
 * the caption column as caption, limited by MaximumPicklistMemberCount. GetEnumRows then turns
 * each returned row into an EnumRow.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Picklists
{
    public class PipelinePicklistFetcher : IPipelinePicklistFetcher
    {
        private readonly IWarehouseOperationContext warehouseContext;
        private readonly IValidatingPreviewPipelineStepJobFactory previewPipelineStepJobFactory;
        private readonly IPreviewTablesRepositoryFactory previewTablesRepositoryFactory;
        private readonly MaximumPicklistMemberCount maximumPicklistMemberCount;

        public PipelinePicklistFetcher(
            IWarehouseOperationContext warehouseContext,
            IValidatingPreviewPipelineStepJobFactory previewPipelineStepJobFactory,
            IPreviewTablesRepositoryFactory previewTablesRepositoryFactory,
            MaximumPicklistMemberCount maximumPicklistMemberCount)
        {
            this.warehouseContext = warehouseContext;
            this.previewPipelineStepJobFactory = previewPipelineStepJobFactory;
            this.previewTablesRepositoryFactory = previewTablesRepositoryFactory;
            this.maximumPicklistMemberCount = maximumPicklistMemberCount;
        }
        
        public async Task<IReadOnlyList<EnumRow>> FetchEnumMembers(IPipeline pipeline, CancellationToken cancellationToken)
        {
            // The same executor is passed to both the preview and the later member query, so both
            // run through one warehouse context.
            var commandExecutor = warehouseContext.CommandExecutor;
            var picklistPreviewJob = await PreviewLastStep(pipeline, commandExecutor, cancellationToken).ConfigureAwait(false);

            // On error the first non-null exception wins, in order: warehouse, data source, then
            // the preview step itself. It is wrapped in a PicklistFetchException, with a generic
            // message when all three are null. Cancellation becomes OperationCanceledException,
            // and any other result throws ArgumentOutOfRangeException.
            return picklistPreviewJob.PreviewJob.Result switch
            {
                JobResult.Error => throw (
                    picklistPreviewJob.PreviewJob.LoaderJob.WarehouseException as Exception ??
                    picklistPreviewJob.PreviewJob.LoaderJob.DataSourceException ??
                    (Exception)picklistPreviewJob.PreviewJob.PreviewUntilStepJob.Exception) switch
                    {
                        null => new PicklistFetchException("Previewing for picklist members was unsuccessful"),
                        var innerException => new PicklistFetchException(innerException),
                    },
                JobResult.Canceled => throw new OperationCanceledException(),
                JobResult.Success => GetEnumsFromPreview(
                    pipeline,
                    picklistPreviewJob.PreviewJob.PreviewResult,
                    commandExecutor,
                    cancellationToken),
                _ => throw new ArgumentOutOfRangeException(),
            };
        }

        private async Task<IValidatingPreviewJob<IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob>> PreviewLastStep(
            IPipeline pipeline,
            IWarehouseCommandExecutor commandExecutor,
            CancellationToken cancellationToken)
        {
            // When the force-fresh switch is on, every preview summary in the repository is
            // cleared before the job is created, and the same switch, negated, is passed to the
            // job factory below.
            if (ModellerCoreSwitch.PicklistRefreshForceFreshData.Enabled)
            {
                var repository = this.previewTablesRepositoryFactory.Create(commandExecutor);

                repository
                    .GetAllSummaries(cancellationToken)
                    .Select(s => s.Key)
                    .ForEach(repository.ClearSummary);
            }

            // Last() throws InvalidOperationException on a pipeline with no steps, so at least one
            // step is required.
            var lastPipelineStep = pipeline.Steps.Last();

            var previewJob = this.previewPipelineStepJobFactory.CreateJob(
                pipeline,
                lastPipelineStep,
                SourcePreviewSize.Regular,
                !ModellerCoreSwitch.PicklistRefreshForceFreshData.Enabled,
                ImmutableList<IPipelineReference>.Empty);

            await previewJob
                .RunAsync(Log.Logger, cancellationToken)
                .ConfigureAwait(false);

            return previewJob;
        }

        private IReadOnlyList<EnumRow> GetEnumsFromPreview(
            IPipeline pipeline,
            PreviewResult previewResult,
            IWarehouseCommandExecutor commandExecutor,
            CancellationToken cancellationToken)
        {
            var schema = pipeline.Schema;
            
            // A missing primary key reference, or one that fails to resolve against the schema,
            // ends in the PicklistFetchException below.
            var primaryKeyResolvedReference = pipeline.Analytics.PrimaryKeyColumnReference?.Resolve(schema);

            var primaryKeyDatabaseName = primaryKeyResolvedReference?.Name.Database.Value
                                         ?? throw new PicklistFetchException("Primary key for pipeline was not found");

            var captionColumn = pipeline.PicklistConfiguration.CaptionColumn;

            // Without a configured caption column the primary key doubles as caption, so both
            // query columns read the same database column. A configured caption that fails to
            // resolve throws instead.
            var captionDatabaseName =
                captionColumn == null
                    ? primaryKeyDatabaseName
                    : captionColumn.Resolve(schema)?.Name.Database.Value ??
                      throw new PicklistFetchException("Caption column was not found");

            // Top limits the rows to the setting's value, which is 100 by default.
            var query = new QSelect(previewResult.TableId)
                        {
                            Top = maximumPicklistMemberCount.Value
                        };

            // Columns go in value first and caption second, and GetEnumRows reads them by index in
            // that order, not by alias.
            query.AddColumns(
                    new QColumn(primaryKeyDatabaseName)
                    {
                        Alias = "Value"
                    },
                    new QColumn(captionDatabaseName)
                    {
                        Alias = "Caption"
                    });

            // ToList forces the lazy GetEnumRows iterator, so all rows are read before returning.
            return GetEnumRows(
                    commandExecutor.ExecuteTableQuery(
                        query,
                        cancellationToken))
                .ToList();
        }

        private static IEnumerable<EnumRow> GetEnumRows(IDataTable table)
        {
            // Positions 0 and 1 match the query's column order. For example, a row (7, "Red")
            // becomes an EnumRow with caption "Red" and value 7.
            var valueDataType = table.Schema[0].DataType;
            var captionDataType = table.Schema[1].DataType;

            foreach (var row in table.Rows)
            {
                yield return new EnumRow(
                    new DataTypeWithValue(captionDataType.ToModellerType(), row[1]),
                    new DataTypeWithValue(valueDataType.ToModellerType(), row[0]));
            }
        }
    }
}
