/*
 * Keeps, in a warehouse table, which result table each forecasting step published, keyed by
 * pipeline id and step id. A generic StateRepository does the reads and writes through the given
 * command executor. The nested actions class turns keys into WHERE constraints, rows back into
 * keys and values, and key-value pairs into inserts. The public methods only convert between
 * pipelines, steps and the private key record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing;

/// <summary>
/// The warehouse's record of each forecasting step's published result table, one row per pipeline
/// and step (written from its interface, factory and schema, as PublishedRestTablesRepository
/// keeps the REST steps' tables; a forecasting table has no configuration summary, so a recorded
/// table simply exists).
/// </summary>
public class PublishedForecastingTablesRepository : IPublishedForecastingTablesRepository
{
    /// <summary>
    /// Column names come from the schema class, so the table definition and the queries here use
    /// the same names.
    /// </summary>
    private const string PipelineIdColumn = PublishedForecastingTablesRepositorySchema.PipelineIdColumn;
    private const string StepIdColumn = PublishedForecastingTablesRepositorySchema.StepIdColumn;
    private const string TableIdColumn = PublishedForecastingTablesRepositorySchema.TableIdColumn;

    private readonly StateRepository<PublishedForecastingTableKey, ForecastingResultTableId> _stateRepository;

    public PublishedForecastingTablesRepository(IWarehouseCommandExecutor executor)
    {
        // Created once per instance; every call goes through the executor supplied here.
        _stateRepository = new(
            PublishedForecastingTablesRepositorySchema.TableId,
            PublishedForecastingTablesRepositorySchema.TableSchema,
            new PublishedForecastingTablesRepositoryActions(),
            executor);
    }

    /// <summary>
    /// A record, so two keys with the same pipeline and step ids are equal.
    /// </summary>
    private record PublishedForecastingTableKey(DomainObjectId PipelineId, Guid StepId);

    public IReadOnlyList<PublishedForecastingTable> RetrieveAllTableIds(CancellationToken cancellationToken)
    {
        // Reads every row and copies the result into an array, so the returned list does not query
        // again.
        return _stateRepository.GetAll(cancellationToken)
            .Select(entry => new PublishedForecastingTable(entry.Key.PipelineId, entry.Key.StepId, entry.Value))
            .ToArray();
    }

    public void ClearForecastingTableId(DomainObjectId pipelineId, Guid stepId)
    {
        _stateRepository.Remove(new PublishedForecastingTableKey(pipelineId, stepId));
    }

    public ExistingForecastingTableStatus GetExistingTable(IPipeline pipeline, IForecastingStep step, CancellationToken cancellationToken)
    {
        // Only existence is checked: a null from Get means no row, and the stored table id is not
        // looked at.
        return _stateRepository.Get(new PublishedForecastingTableKey(pipeline.Id, step.Id), cancellationToken) is null
            ? ExistingForecastingTableStatus.DoesNotExist
            : ExistingForecastingTableStatus.Exists;
    }

    public void SetForecastingTable(IPipeline pipeline, IForecastingStep step, ForecastingResultTableId resultTable)
    {
        // Writes the key and table through StateRepository.Set; GenerateInsert below shapes the
        // stored row.
        _stateRepository.Set(new PublishedForecastingTableKey(pipeline.Id, step.Id), resultTable);
    }

    private class PublishedForecastingTablesRepositoryActions : IStateRepositoryActions<PublishedForecastingTableKey, ForecastingResultTableId>
    {
        public IConstraint GenerateKeyConstraint(PublishedForecastingTableKey key)
        {
            // Both conditions are joined with AND, so a row matches only when pipeline id and step
            // id are both equal.
            return new QCompositeConstraint(
                new[]
                {
                    new QTwoExpressionConstraint(
                        new QColumn(PipelineIdColumn),
                        ConstraintOperator.Equals,
                        new QLiteral(PublishedForecastingTablesRepositorySchema.PipelineIdDataType, key.PipelineId)),
                    new QTwoExpressionConstraint(
                        new QColumn(StepIdColumn),
                        ConstraintOperator.Equals,
                        new QLiteral(PublishedForecastingTablesRepositorySchema.StepIdDataType, key.StepId)),
                },
                CompositeConstraintOperator.AND);
        }

        public PublishedForecastingTableKey GetKeyFromRow(IDataRow row, IDataTableSchema schema)
        {
            // Both ids are read as strings and parsed with Guid.Parse; a row holding a non-string
            // or non-Guid value throws here.
            return new PublishedForecastingTableKey(
                new DomainObjectId(Guid.Parse((string)row[schema.Ordinal(PipelineIdColumn)])),
                Guid.Parse((string)row[schema.Ordinal(StepIdColumn)]));
        }

        public ForecastingResultTableId GetValueFromRow(IDataRow row, IDataTableSchema schema)
        {
            return new ForecastingResultTableId((string)row[schema.Ordinal(TableIdColumn)]);
        }

        public QInsert GenerateInsert(PelvazoTableId tableId, PublishedForecastingTableKey key, ForecastingResultTableId value)
        {
            // Ids are written as strings, which GetKeyFromRow parses back; the value is stored as
            // the result table's physical name.
            var insert = new QInsert(tableId);
            insert.AddColumnValuePair(new QColumn(PipelineIdColumn),
                new QLiteral(PublishedForecastingTablesRepositorySchema.PipelineIdDataType, key.PipelineId.ToString()));
            insert.AddColumnValuePair(new QColumn(StepIdColumn),
                new QLiteral(PublishedForecastingTablesRepositorySchema.StepIdDataType, key.StepId.ToString()));
            insert.AddColumnValuePair(new QColumn(TableIdColumn),
                new QLiteral(PublishedForecastingTablesRepositorySchema.TableIdDataType, value.PhysicalName));
            return insert;
        }
    }
}
