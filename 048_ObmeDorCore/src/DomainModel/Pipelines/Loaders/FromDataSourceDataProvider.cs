/*
 * Reads a source table's rows for a loader pipeline in three modes: full, incremental and per
 * partition. Each public method gathers clause groups and merges them with
 * ClauseGroup.CombineLoaderClauseGroups: the loader's own filter, any filter specific to that
 * mode, and the model's global date filter. It then passes the merged group to InnerReadData.
 * InnerReadData narrows the source schema to the loader's selected columns, converts the merged
 * filter into the data source's clause type and fetches the rows. It then streams them through the
 * initial transform and after that through the definition's own transform, which receives the
 * process timestamp.
 */
using System;
using System.Linq;
using System.Threading;
using NodaTime;
using Serilog;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using IClause = ObmeDor.DataSource.Filter.IClause;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDataSourceDataProvider : IFromDataSourceDataProvider
    {
        /// <summary>
        /// Supplies the one timestamp clause that CreateTimestampFilter wraps for incremental
        /// reads.
        /// </summary>
        private readonly IDataSourceTimestampFilterClauseProvider _dataSourceTimestampFilterClauseProvider;
        private readonly IFromDataSourceLoaderInitialStreamTransform _initialStreamTransform;
        private readonly ISourceDataTypeConverter _sourceDataTypeConverter;
        private readonly IInvariantStringToSourceDataTypeConverter _invariantStringToSourceDataTypeConverter;
        private readonly IInClauseExpressionValueSplitter _inClauseExpressionValueSplitter;
        private readonly IParameterListValueProvider _parameterListValueProvider;
        private readonly IGlobalDateFilterProvider _globalDateFilterProvider;
        /// <summary>
        /// Serializes DateTime cutoffs and partition bounds into the literal values placed in
        /// clauses.
        /// </summary>
        private readonly IDateTimeTimestampValueConverter _dateTimeTimestampValueConverter;
        private readonly IReadOnlyModel _model;

        public FromDataSourceDataProvider(IDataSourceTimestampFilterClauseProvider dataSourceTimestampFilterClauseProvider,
            IFromDataSourceLoaderInitialStreamTransform initialStreamTransform,
            ISourceDataTypeConverter sourceDataTypeConverter,
            IInvariantStringToSourceDataTypeConverter invariantStringToSourceDataTypeConverter,
            IInClauseExpressionValueSplitter inClauseExpressionValueSplitter,
            IParameterListValueProvider parameterListValueProvider,
            IGlobalDateFilterProvider globalDateFilterProvider,
            IDateTimeTimestampValueConverter dateTimeTimestampValueConverter,
            IReadOnlyModel model)
        {
            _dataSourceTimestampFilterClauseProvider = dataSourceTimestampFilterClauseProvider;
            _initialStreamTransform = initialStreamTransform;
            _sourceDataTypeConverter = sourceDataTypeConverter;
            _invariantStringToSourceDataTypeConverter = invariantStringToSourceDataTypeConverter;
            _inClauseExpressionValueSplitter = inClauseExpressionValueSplitter;
            _parameterListValueProvider = parameterListValueProvider;
            _globalDateFilterProvider = globalDateFilterProvider;
            _dateTimeTimestampValueConverter = dateTimeTimestampValueConverter;
            _model = model;
        }

        public IStreamDataTable ReadAllData(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition, IParameterResolver parameterResolver,
            WarehouseTimeStamp processTimestamp, ILogger logger, CancellationToken cancellationToken)
        {
            // A full read applies only the loader filter and the global date filter, so no
            // timestamp, range or partition bound narrows the rows.
            var derivedFilter = ClauseGroup.CombineLoaderClauseGroups(
            [
                GetLoaderFilter(pipeline),
                _globalDateFilterProvider.GetGlobalFilter(_model, pipeline),
            ]);
            return InnerReadData(pipeline, materializationDefinition, derivedFilter, parameterResolver, processTimestamp,
                logger, cancellationToken);
        }

        public IStreamDataTable ReadDataIncremental(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition,
            IncrementalLoadTimestampColumnSettings timestampColumnSettings,
            IncrementalTimestamp incrementalTimestamp,
            ActiveRange? activeRange,
            IParameterResolver parameterResolver,
            WarehouseTimeStamp processTimestamp,
            ILogger logger, CancellationToken cancellationToken)
        {
            // An incremental read adds the timestamp clause and, when an active range is given, a
            // lower bound relative to processTimestamp. With no active range, the list holds a
            // null entry in that position.
            var derivedFilter = ClauseGroup.CombineLoaderClauseGroups(
            [
                GetLoaderFilter(pipeline),
                CreateTimestampFilter(timestampColumnSettings, incrementalTimestamp),
                CreateActiveRangeFilter(activeRange, processTimestamp),
                _globalDateFilterProvider.GetGlobalFilter(_model, pipeline),
            ]);
            return InnerReadData(pipeline, materializationDefinition, derivedFilter, parameterResolver, processTimestamp,
                logger, cancellationToken);
        }

        public IStreamDataTable ReadDataForPartition(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition, PartitionDefinition partition,
            IParameterResolver parameterResolver,
            WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
        {
            // A partition read bounds rows on the partition column. The timestamp given here
            // serves as the process timestamp for the stream transform.
            var derivedFilter = ClauseGroup.CombineLoaderClauseGroups(
            [
                GetLoaderFilter(pipeline),
                CreatePartitionFilter(partition),
                _globalDateFilterProvider.GetGlobalFilter(_model, pipeline)
            ]);

            return InnerReadData(pipeline, materializationDefinition, derivedFilter, parameterResolver, timestamp,
                logger, cancellationToken);
        }

        private IStreamDataTable InnerReadData(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition,
            IMutableClauseGroup<LoaderClause> derivedFilter, IParameterResolver parameterResolver,
            WarehouseTimeStamp processTimestamp, ILogger logger, CancellationToken cancellationToken)
        {
            // Columns are matched to the schema by name. A selected name absent from the source
            // schema is dropped, and the kept columns follow the schema's order, not the loader's
            // selection order.
            var selectedColumnNames = pipeline.Loader.SelectedColumns.Select(c => c.Name).ToHashSet();
            var filteredSourceSchemaColumns = materializationDefinition.Schemas.SourceTableSchema.Columns
                .Where(c => selectedColumnNames.Contains(c.Name)).ToList();

            // The filter is converted before GetData is called, so a conversion failure is logged
            // and thrown before any rows are requested.
            var rows = materializationDefinition.GetData(filteredSourceSchemaColumns.ToRequestColumns(pipeline.Loader,
                _sourceDataTypeConverter),
                ConvertFilter(derivedFilter, materializationDefinition, parameterResolver, logger), logger,
                cancellationToken);

            // Rows pass first through the initial transform, which receives the same filtered
            // column list, and then through the definition's own transform, which receives the
            // process timestamp.
            var streamDataTable = materializationDefinition.StreamProcessTransform(logger)
                .StreamProcess(_initialStreamTransform.StreamProcess(filteredSourceSchemaColumns, rows),
                    processTimestamp);

            return streamDataTable;
        }

        private ObmeDor.DataSource.Filter.ClauseGroup<IClause> ConvertFilter(IMutableClauseGroup<LoaderClause> derivedFilter,
            ISourceTableMaterializationDefinition materializationDefinition, IParameterResolver parameterResolver,
            ILogger logger)
        {
            // A new converter is built on every call from this read's resolver and schema, so
            // converter state does not carry over between reads.
            try
            {
                return new LoaderToSourceFilterConverter(parameterResolver,
                    materializationDefinition.Schemas.SourceTableSchema, _invariantStringToSourceDataTypeConverter,
                    _inClauseExpressionValueSplitter, _parameterListValueProvider).Convert(derivedFilter);
            }
            catch (Exception e)
            {
                // The error is logged with this context and then rethrown with a bare throw, which
                // keeps the original stack trace for the caller.
                logger.Error(e, "Failed to convert filter");
                throw;
            }
        }

        /// <summary>
        /// Wraps the single timestamp clause in its own new group so it can be combined with the
        /// other groups.
        /// </summary>
        private IMutableClauseGroup<LoaderClause> CreateTimestampFilter(
            IncrementalLoadTimestampColumnSettings timestampColumnSettings, IncrementalTimestamp incrementalTimestamp)
        {
            var generateFilter =
                _dataSourceTimestampFilterClauseProvider.GenerateSourceFilterClause(timestampColumnSettings,
                    incrementalTimestamp);
            var loaderClauseGroup = ClauseGroup.CreateClauseGroup<LoaderClause>(Guid.NewGuid());
            loaderClauseGroup.AddNode(generateFilter);
            return loaderClauseGroup;
        }
        
        /// <summary>
        /// Produces a half-open range where Start is inclusive and End is exclusive. Adjacent
        /// partitions that share a boundary value therefore never both match a row at that value.
        /// Either bound may be absent, and with neither the group holds no clauses.
        /// </summary>
        private IMutableClauseGroup<LoaderClause> CreatePartitionFilter(PartitionDefinition partition)
        {
            var clauseGroup = ClauseGroup.CreateClauseGroup<LoaderClause>(Guid.NewGuid());
            if (partition.Start.HasValue)
            {
                clauseGroup.AddNode(new LoaderClause(Guid.NewGuid())
                {
                    ColumnName = partition.ColumnName,
                    Operator = OperatorType.GreaterThanOrEqual,
                    ValueExpression = new LiteralLoaderClauseExpression(CreateInvariantTimestamp(partition.Start.Value)),
                });
            }
            if (partition.End.HasValue)
            {
                clauseGroup.AddNode(new LoaderClause(Guid.NewGuid())
                {
                    ColumnName = partition.ColumnName,
                    Operator = OperatorType.LessThan,
                    ValueExpression = new LiteralLoaderClauseExpression(CreateInvariantTimestamp(partition.End.Value)),
                });
            }
            return clauseGroup;
        }

        /// <summary>
        /// Returns the loader's configured root group as stored in its filter settings, without
        /// copying it.
        /// </summary>
        private static IMutableClauseGroup<LoaderClause> GetLoaderFilter(IPipeline<IFromDataSourceLoader> pipeline)
        {
            return pipeline.Loader.FilterSettings.RootClauseGroup;
        }

        /// <summary>
        /// Limits rows to those whose active-range column is at or after a cutoff lying the
        /// configured span before the process timestamp.
        /// </summary>
        private IMutableClauseGroup<LoaderClause>? CreateActiveRangeFilter(ActiveRange? activeRange,
            WarehouseTimeStamp processTimeStamp)
        {
            // No active range means no extra restriction. The null goes on to
            // CombineLoaderClauseGroups as it is.
            if (activeRange == null)
            {
                return null;
            }

            var cutoff = GetActiveRangeCutoff(activeRange.Span, processTimeStamp);

            return ClauseGroup.CreateClauseGroup<LoaderClause>(Guid.NewGuid(), [
                new LoaderClause(Guid.NewGuid())
                {
                    ColumnName = activeRange.ColumnName,
                    Operator = OperatorType.GreaterThanOrEqual,
                    ValueExpression = new LiteralLoaderClauseExpression(CreateInvariantTimestamp(cutoff)),
                }
            ]);
        }

        /// <summary>
        /// Maps each span to a count of months subtracted from the DateTime returned by
        /// ToDateTimeUtc, with years written as multiples of twelve. DateTime.AddMonths clamps to
        /// the last valid day, so the 31st minus one month, landing in a 30-day month, gives the
        /// 30th. Any span value not listed throws ArgumentOutOfRangeException.
        /// </summary>
        private static DateTime GetActiveRangeCutoff(ActiveRangeSpan span, WarehouseTimeStamp processTimeStamp)
        {
            return span switch
            {
                ActiveRangeSpan.OneMonth => processTimeStamp.ToDateTimeUtc().AddMonths(-1),
                ActiveRangeSpan.ThreeMonths => processTimeStamp.ToDateTimeUtc().AddMonths(-3),
                ActiveRangeSpan.SixMonths => processTimeStamp.ToDateTimeUtc().AddMonths(-6),
                ActiveRangeSpan.OneYear => processTimeStamp.ToDateTimeUtc().AddMonths(-12),
                ActiveRangeSpan.TwoYears => processTimeStamp.ToDateTimeUtc().AddMonths(-24),
                ActiveRangeSpan.FiveYears => processTimeStamp.ToDateTimeUtc().AddMonths(-60),
                ActiveRangeSpan.TenYears => processTimeStamp.ToDateTimeUtc().AddMonths(-120),
                _ => throw new ArgumentOutOfRangeException(nameof(span), span, null)
            };
        }

        /// <summary>
        /// Sends every DateTime literal through the shared converter, so partition bounds and
        /// active-range cutoffs use the same serialized form.
        /// </summary>
        private string CreateInvariantTimestamp(DateTime dateTime)
        {
            return _dateTimeTimestampValueConverter.ToSerializedValue(dateTime);
        }
    }
}
