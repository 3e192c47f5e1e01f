/*
 * Expands each history revision row into one row per calendar day the revision stayed current, by
 * joining the source to the warehouse date table of the pipeline that the snapshot date
 * relationship points at. Both public query methods feed one private builder. The full query reads
 * the source table directly and, for table materialization, limits it to days or rows that are new
 * since the last load. The incremental query wraps the upstream query and carries its lookup
 * timestamp column through. The output schema and the set of dropped input columns come from the
 * injected schema transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public class HistorySnapshottingTransform: ITransform
    {
        private readonly IHydratedHistorySnapshottingSettings _settings;
        private readonly HistorySnapshottingSchemaTransform _schemaTransform;


        public HistorySnapshottingTransform(
            IHydratedHistorySnapshottingSettings settings,
            HistorySnapshottingSchemaTransform schemaTransform)
        {
            _settings = settings;
            _schemaTransform = schemaTransform;
        }


        /// <summary>
        /// The full-load query selects straight from the stored source table.
        /// </summary>
        public IQuerySql GenerateQuery(
            ITableId sourceTable,
            IPipeline pipeline,
            IPipelineParametersProvider pipelineParametersProvider,
            IPipelineTableSchema inputSchema,
            ActualLoadType actualLoadType,
            ITableIdGenerator pipelineTableIdGenerator,
            INamedTableIdResolver namedTableIdResolver)
        {
            return GenerateQuery(selectSource: new QTable(sourceTable), pipeline, inputSchema, actualLoadType, pipelineTableIdGenerator, namedTableIdResolver, incrementalQuery: false);
        }


        /// <summary>
        /// The incremental query builds on the upstream select instead of a table, and it never
        /// gets the previous-load filter.
        /// </summary>
        public IQuerySql GenerateIncrementalQuery(
            ISelectSource sourceQuery, 
            IPipeline pipeline,
            IStep step, 
            IPipelineParametersProvider pipelineParametersProvider, 
            IPipelineTableSchema inputSchema,
            ActualLoadType actualLoadType, 
            ITableIdGenerator pipelineTableIdGenerator,
            INamedTableIdResolver namedTableIdResolver)
        {
            return GenerateQuery(selectSource: sourceQuery, pipeline, inputSchema, actualLoadType, pipelineTableIdGenerator, namedTableIdResolver, incrementalQuery: true);
        }


        private IQuerySql GenerateQuery(
            ISelectSource selectSource,
            IPipeline pipeline,
            IPipelineTableSchema inputSchema,
            ActualLoadType actualLoadType,
            ITableIdGenerator pipelineTableIdGenerator,
            INamedTableIdResolver namedTableIdResolver,
            bool incrementalQuery)
        {
            // With no snapshot date settings, no query is built and callers receive null rather
            // than an exception.
            if (_settings.SnapshotDateColumnSettings == null)
            {
                return null;
            }

            // Both an unset relationship and one that resolves to null end in
            // DateRelationshipNotFoundException.
            var dateRelationship = _settings.SnapshotDateColumnSettings.DateRelationship?.Resolve();

            if (dateRelationship is null)
            {
                throw new DateRelationshipNotFoundException();
            }

            var historySettings = _settings.HistorySettings;


            var relatedPipeline = dateRelationship.ResolvePrimaryKey();
            // The related pipeline's loader must be a FromDateSettingsLoader, or this cast throws;
            // its date key column supplies the snapshot date value.
            var dbName = ((FromDateSettingsLoader)relatedPipeline.Loader).DateSettings.DateKeyColumn.Name.Database;


            

            var dateTable = new QTable(pipelineTableIdGenerator.CreateWarehouseTableId(relatedPipeline));

            // These read the revision bounds from the source by the database names in the history
            // settings, so the source must already hold the history step's columns.
            var revisionEnd = new QColumn((string)historySettings.RevisionEndColumnSettings.Name.Database) { Table = selectSource };
            var revisionStart = new QColumn((string)historySettings.RevisionStartColumnSettings.Name.Database) { Table = selectSource };

            // Both are Maybe values: a source without warehouse created or modified time columns
            // simply skips every step that uses them.
            var createdTime = inputSchema.Columns.FirstOrNone(c => c.IsWarehouseCreatedTimeColumn())
                .Select(c => new QColumn((string)c.Name.Database) { Table = selectSource });
            var modifiedTime = inputSchema.Columns.FirstOrNone(c => c.IsWarehouseModifiedTimeColumn())
                .Select(c => new QColumn((string)c.Name.Database) { Table = selectSource });

            IPipelineTableSchema dateSchema = relatedPipeline.Schema;
            // The date schema must contain the StartOfDay and EndOfDay columns; each date row is
            // one day bounded by these two.
            var startOfDay = new QColumn((string)dateSchema[new StartOfDayColumn().ColumnId].Name.Database) { Table = dateTable };
            var endOfDay = new QColumn((string)dateSchema[new EndOfDayColumn().ColumnId].Name.Database) { Table = dateTable };


            var dateTableJoin = new QJoin(dateTable);

            // Excludes days that have not begun yet in UTC, so open revisions do not spread into
            // future calendar rows.
            var onDate = new QTwoExpressionConstraint(startOfDay, ConstraintOperator.LessThan, new QUtcDate());

            var dateIsLaterThanStart = new QCompositeConstraint(c: new IConstraint[]
            {
                new QTwoExpressionConstraint(revisionStart, ConstraintOperator.LessThanOrEquals, startOfDay),
                new QTwoExpressionConstraint(revisionStart, ConstraintOperator.LessThan, endOfDay)
            }, CompositeConstraintOperator.And);

            // Also matches the day on which the revision starts, which begins before the revision start.
            var dateIsStart = new QTwoExpressionConstraint(revisionStart, ConstraintOperator.LessThan, endOfDay);


            // The revision must still be current at the end of the day. For example, a revision
            // from day 1 14:00 to day 3 09:00 yields day 1 and day 2, but not day 3, because it
            // ended before day 3 ended. With a null end, every started day from the revision start
            // on is kept.
            var dateIsAfterEndDate = new QCompositeConstraint(c: new IConstraint[]
            {
                new QNullConstraint(revisionEnd, NullConstraintOperator.IsNull),
                new QTwoExpressionConstraint(revisionEnd, ConstraintOperator.GreaterThan, endOfDay)
            }, CompositeConstraintOperator.Or);

            dateTableJoin.AddConstraint(onDate);

            // Together these join constraints make each joined date row one snapshot day of the
            // revision.
            dateTableJoin.AddConstraint(new QCompositeConstraint(c: new IConstraint[] { dateIsStart, dateIsLaterThanStart }, CompositeConstraintOperator.Or));

            dateTableJoin.AddConstraint(dateIsAfterEndDate);

            var query = new QSelect(selectSource);
            // Created and modified time columns are left out here and added again at the end with
            // adjusted values.
            query.AddColumns(
                inputSchema.Columns.Where(column => !_schemaTransform.ShouldRemoveColumn(column))
                    .Where(c =>
                        !c.IsWarehouseCreatedTimeColumn() &&
                        !c.IsWarehouseModifiedTimeColumn())
                    .Select(c => new QColumn((string)c.Name.Database) { Table = selectSource }));

            // Takes the snapshot date from the date table's key column, using the snapshot date
            // column's database name.
            query.AddColumn(new QColumn((string)dbName, (string)_settings.SnapshotDateColumnSettings.Name.Database) { Table = dateTable });

            if (incrementalQuery)
            {
                // Propagate Pelvazo_LookupTimestamp through the SELECT.
                // Skipped when the input schema already contains Pelvazo_LookupTimestamp.
                if (selectSource is IQuerySql incrementalSelectSource
                    && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) is null)
                {
                    // The column is copied from the upstream select by name only when that select
                    // actually exposes it.
                    incrementalSelectSource.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp")
                        .Do(c => query.AddColumn(new QColumn(c.ColumnName) { Table = selectSource }));
                }
            }

            // Only full queries on pipelines materialized as a table drop the days already written
            // by an earlier load.
            if (!incrementalQuery && ShouldFilterOutRecordsFromPreviousLoad(pipeline))
            {
                // With schema binding, the load type and the last process time are read in SQL
                // from the process timestamps table rather than fixed when the query is built.
                if (ModellerCoreSwitch.SchemaBinding.Enabled)
                {
                    var processTimestampTable = new QTable(WarehouseProcessTimestampsRepositorySchema.TableId)
                    { ExplicitAlias = "Pelvazo_ProcessingTimestamps" };
                    var lastProcessColumn = new QColumn(WarehouseProcessTimestampsRepositorySchema.LastProcessTimeColumn)
                    { Table = processTimestampTable };
                    var incrementalLoadTypeColumn = new QColumn(WarehouseProcessTimestampsRepositorySchema.IncrementalLoadTypeColumn)
                    { Table = processTimestampTable };
                    var repositorySchemaColumn = new QColumn("Schema") { Table = processTimestampTable };
                    var repositoryTableNameColumn = new QColumn("Table") { Table = processTimestampTable };

                    var timestampsRepositoryJoin = new QJoin(processTimestampTable, QJoinType.LeftOuter);

                    // Matches the timestamp row by the resolved schema and table name of this
                    // pipeline's warehouse table.
                    var namedTableId = namedTableIdResolver.Resolve(pipeline.WarehouseTableId);
                    timestampsRepositoryJoin.AddConstraint(new QTwoExpressionConstraint(repositorySchemaColumn, ConstraintOperator.Equals, QLiteral.Constant(namedTableId.Schema, 450)));
                    timestampsRepositoryJoin.AddConstraint(new QTwoExpressionConstraint(repositoryTableNameColumn, ConstraintOperator.Equals, QLiteral.Constant(namedTableId.Table, 450)));

                    // An AddOnly load checks the created time and an AddAndUpdate load checks the
                    // modified time; a FullLoad row keeps every day. With no matching timestamp
                    // row, the outer join leaves the load type NULL, so none of the three branches
                    // is true.
                    var addOnlyConstraint = CreateIncrementalLoadFilter(startOfDay, createdTime, lastProcessColumn);
                    var addOnlyFilter = new QCompositeConstraint(c: new IConstraint[]
                    {
                        new QTwoExpressionConstraint(incrementalLoadTypeColumn, ConstraintOperator.Equals, QLiteral.Constant("AddOnly", 450)),
                        addOnlyConstraint
                    }, CompositeConstraintOperator.And);

                    var addAndUpdateConstraint = CreateIncrementalLoadFilter(startOfDay, modifiedTime, lastProcessColumn);
                    var addAndUpdateFilter = new QCompositeConstraint(c: new IConstraint[]
                    {
                        new QTwoExpressionConstraint(incrementalLoadTypeColumn, ConstraintOperator.Equals, QLiteral.Constant("AddAndUpdate", 450)),
                        addAndUpdateConstraint
                    }, CompositeConstraintOperator.And);

                    var fullLoadFilter = new QTwoExpressionConstraint(incrementalLoadTypeColumn, ConstraintOperator.Equals, QLiteral.Constant("FullLoad", 450));


                    var dateOrTypeConstraint = new QCompositeConstraint( c: new IConstraint[] { addOnlyFilter, addAndUpdateFilter, fullLoadFilter }, CompositeConstraintOperator.Or);

                    dateTableJoin.AddConstraint(dateOrTypeConstraint);

                    // The timestamps join is added before the date join, whose new constraint
                    // refers to its columns.
                    query.AddJoinStatement(timestampsRepositoryJoin);
                }
                else
                {

                    // Without schema binding, the load type is known now, so its last process time
                    // goes in as a literal, and a full load adds no filter.
                    actualLoadType.Switch(
                        fullLoad => { },
                        addAndUpdate => dateTableJoin.AddConstraint(CreateIncrementalLoadFilter(startOfDay, modifiedTime, addAndUpdate.LastProcessTime)),
                        addOnly => dateTableJoin.AddConstraint(CreateIncrementalLoadFilter(startOfDay, createdTime, addOnly.LastProcessTime)));

                }
            }


            query.AddJoinStatement(dateTableJoin);

            // Each created or modified time becomes the later of itself and the snapshot day
            // start. For example, a row created on day 1 at 14:00 reports day 2 00:00 on its day 2
            // snapshot.
            createdTime.Do(createdTimeColumn =>
                query.AddColumn(new QExpressionColumn(new QGreatestExpression(new[] { startOfDay, createdTimeColumn }), createdTimeColumn.ColumnName)));

            modifiedTime.Do(modifiedTimeColumn =>
                query.AddColumn(new QExpressionColumn(new QGreatestExpression(new[] { startOfDay, modifiedTimeColumn }), modifiedTimeColumn.ColumnName)));


            return query;
        }


        public bool SupportsIncrementalQuery => true;

        /// <summary>
        /// View and TrackChanges return false; any other mode throws.
        /// </summary>
        private static bool ShouldFilterOutRecordsFromPreviousLoad(IPipeline pipeline)
        {
            switch (pipeline.GetDerivedMaterializationMode())
            {
                case WarehouseMaterializationMode.Table:
                    return true;
                case WarehouseMaterializationMode.View:
                    return false;
                case WarehouseMaterializationMode.TrackChanges:
                    return false;
                default:
                  throw new ArgumentOutOfRangeException("GetDerivedMaterializationMode");
            }
        }

        /// <summary>
        /// Keeps a day if it starts on or after the last process time, or if the source row's
        /// created or modified column is on or after that time. For example, with the last process
        /// at day 5 00:00, a row modified on day 5 rebuilds all of its past days, while an
        /// unchanged row only gains day 5 onward. With no such column, only the day test is
        /// applied.
        /// </summary>
        private static QCompositeConstraint CreateIncrementalLoadFilter(QColumn startOfDay, Maybe<QColumn> incrementalLoadColumn, Warehouse.WarehouseTimeStamp timestamp)
        {
            var lastProcessTime = new QLiteral(SqlDateTimeDataType.Utc, timestamp.ToDateTimeUtc());

            var onOrAfter = new QTwoExpressionConstraint(startOfDay, ConstraintOperator.GreaterThanOrEquals, lastProcessTime);
            var constraints = incrementalLoadColumn
                .Select(modifiedColumn => new QTwoExpressionConstraint(modifiedColumn, ConstraintOperator.GreaterThanOrEquals, new QLiteral(SqlDateTimeDataType.Utc, timestamp.ToDateTimeUtc())));

            var filters = new List<IConstraint> { onOrAfter };
            foreach (var constraint in constraints)
            {
                filters.Add(constraint);
            }

            var dateIsAfterLastModified = new QCompositeConstraint(c: filters, CompositeConstraintOperator.Or);

            return dateIsAfterLastModified;
        }

        /// <summary>
        /// Same filter as above, but it compares against a column of the process timestamps table
        /// rather than a literal.
        /// </summary>
        private static QCompositeConstraint CreateIncrementalLoadFilter(QColumn startOfDay, Maybe<QColumn> incrementalLoadColumn, QColumn timestamp)
        {
            var onOrAfter = new QTwoExpressionConstraint(startOfDay, ConstraintOperator.GreaterThanOrEquals, timestamp);
            var constraints = incrementalLoadColumn
                .Select(modifiedColumn => new QTwoExpressionConstraint(modifiedColumn, ConstraintOperator.GreaterThanOrEquals, timestamp));

            var filters = new List<IConstraint> { onOrAfter };
            foreach (var constraint in constraints)
            {
                filters.Add(constraint);
            }

            var dateIsAfterLastModified = new QCompositeConstraint(c: filters, CompositeConstraintOperator.Or);

            return dateIsAfterLastModified;
        }


        /// <summary>
        /// The schema is delegated to the schema transform, so query columns and schema follow the
        /// same removal rule.
        /// </summary>
        public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
        {
            return _schemaTransform.GetSchema(inputSchema);
        }

        /// <summary>
        /// Without snapshot date settings, there are no dependencies, which matches GenerateQuery
        /// returning null.
        /// </summary>
        public IEnumerable<IPipelineReference> PipelineReferences => _settings.SnapshotDateColumnSettings?.Dependencies ?? Array.Empty<IPipelineReference>();

        public string ViewNameSuffix => "HistorySnapshotting";
    }


    /// <summary>
    /// Thrown by GenerateQuery when the snapshot date relationship is missing or does not resolve.
    /// </summary>
    public class DateRelationshipNotFoundException : Exception
    {
        public DateRelationshipNotFoundException(): base("Couldn't find date relationship for Pelvazo_SnapshotDate. Reconfigure the history step")
        {
        }
    }
}
