/*
 * Keeps, for each pipeline and step, the id of the table holding a published REST step's results,
 * together with a JSON summary of the step's publishable settings at the time it was published. A
 * generic state repository keyed by pipeline id and step id does the storage. The nested actions
 * class turns keys and values into SQL constraints and inserts, and turns rows back into keys and
 * values. SetRestTable records the table and the current summary. GetExistingTable compares a
 * freshly built summary with the stored one to report whether the table is missing, up to date or
 * stale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;

public class PublishedRestTablesRepository : IPublishedRestTablesRepository
{
    private IPublishedRestConfigurationSummaryProvider _configSummaryProvider;
    /// <summary>
    /// Aliases of the schema's column names, used by the nested actions class to find a column's
    /// ordinal when reading a row.
    /// </summary>
    private const string PipelineIdColumn = PublishedRestTablesRepositorySchema.PipelineIdColumn;
    private const string StepIdColumn = PublishedRestTablesRepositorySchema.StepIdColumn;
    private const string TableIdColumn = PublishedRestTablesRepositorySchema.TableIdColumn;
    private const string SerializedSummaryColumn = PublishedRestTablesRepositorySchema.SerializedSummaryColumn;

    public PublishedRestTablesRepository(IWarehouseCommandExecutor executor,
        IPublishedRestConfigurationSummaryProvider configSummaryProvider)
    {
        _configSummaryProvider = configSummaryProvider;
        // The state repository is bound to the schema's table id and column layout, and every read
        // and write goes through the given executor.
        _stateRepository = new(
            PublishedRestTablesRepositorySchema.TableId,
            PublishedRestTablesRepositorySchema.TableSchema,
            new PublishedRestTablesRepositoryActions(),
            executor
        );
    }

    private readonly StateRepository<PublishedRestTableKey, PublishedRestTableDetails> _stateRepository;


    /// <summary>
    /// Record equality on both fields makes two keys with the same pipeline and step ids equal.
    /// </summary>
    private record PublishedRestTableKey(
        DomainObjectId PipelineId,
        Guid StepId
    );

    /// <summary>
    /// Stored value: the result table's id and the serialized settings summary string.
    /// </summary>
    private record PublishedRestTableDetails(
        RestResultTableId TableId,
        string EndpointConfigurationSummary
    );

    public IReadOnlyList<PublishedRestTable> RetrieveAllTableIds(CancellationToken cancellationToken)
    {
        // Every stored entry is flattened into a PublishedRestTable, and the summary is dropped;
        // ToArray builds the list before it is returned.
        return _stateRepository.GetAll(cancellationToken)
            .Select(entry => new PublishedRestTable(
                entry.Key.PipelineId,
                entry.Key.StepId,
                entry.Value.TableId
            ))
            .ToArray();
    }

    public void ClearRestTableId(DomainObjectId pipelineId, Guid stepId)
    {
        // Removes the row for this pipeline and step pair, so the table id and the summary go
        // together.
        _stateRepository.Remove(new PublishedRestTableKey(pipelineId, stepId));
    }

    /// <summary>
    /// Gets the status of the published table for a step.
    /// </summary>
    public ExistingRestTableStatus GetExistingTable(IPipeline pipeline, IRestStep step,
        CancellationToken cancellationToken)
    {
        // A null result means no row exists for this pipeline and step.
        var existingDetails = _stateRepository.Get(new PublishedRestTableKey(pipeline.Id, step.Id), cancellationToken);

        if (existingDetails is null)
        {
            return ExistingRestTableStatus.DoesNotExist;
        }

        // The current settings are summarised and serialized the same way SetRestTable does it,
        // then compared with the stored string by JsonComparer instead of by exact text.
        if (JsonComparer.JsonEqual(
                _configSummaryProvider.SummariesPublishableConfiguration(step.RestSettings).PelvazoToCleanJson(),
                existingDetails.EndpointConfigurationSummary))
        {
            return ExistingRestTableStatus.ExistingAndUpToDate;
        }


        // A row exists, but its recorded summary no longer matches the step's current publishable
        // settings.
        return ExistingRestTableStatus.ExistsAndStale;
    }


    /// <summary>
    /// Sets the table Id for a step.
    /// </summary>
    public void SetRestTable(IPipeline pipeline, IRestStep step, RestResultTableId resultTable)
    {
        // The summary is built with the same provider and serialization that GetExistingTable
        // uses, so if the settings have not changed, a later check returns ExistingAndUpToDate.
        _stateRepository.Set(
            new PublishedRestTableKey(pipeline.Id, step.Id),
            new PublishedRestTableDetails(
                resultTable,
                (_configSummaryProvider.SummariesPublishableConfiguration(step.RestSettings)).PelvazoToCleanJson()
            ));
    }


    /// <summary>
    /// Translates between key and value records and the SQL objects and rows that the state
    /// repository works with.
    /// </summary>
    private class PublishedRestTablesRepositoryActions : IStateRepositoryActions<
        PublishedRestTableKey, PublishedRestTableDetails>
    {
        public IConstraint GenerateKeyConstraint(PublishedRestTableKey key)
        {
            // Matches one row: PipelineId equals the key's pipeline id AND StepId equals the key's
            // step id.
            return new QCompositeConstraint(
                new[]
                {
                    new QTwoExpressionConstraint(
                        new QColumn(PublishedRestTablesRepositorySchema.PipelineIdColumn),
                        ConstraintOperator.Equals,
                        new QLiteral(
                            PublishedRestTablesRepositorySchema.PipelineIdDataType,
                            key.PipelineId
                        )
                    ),
                    new QTwoExpressionConstraint(
                        new QColumn(PublishedRestTablesRepositorySchema.StepIdColumn),
                        ConstraintOperator.Equals,
                        new QLiteral(
                            PublishedRestTablesRepositorySchema.StepIdDataType,
                            key.StepId
                        )
                    ),
                },
                CompositeConstraintOperator.AND
            );
        }

        public PublishedRestTableKey GetKeyFromRow(IDataRow row, IDataTableSchema schema)
        {
            // Both id columns are read as strings and parsed with Guid.Parse, which throws
            // FormatException if a stored value is not a GUID.
            return new PublishedRestTableKey(
                new DomainObjectId(Guid.Parse((string)row[schema.Ordinal(PipelineIdColumn)])),
                Guid.Parse((string)row[schema.Ordinal(StepIdColumn)])
            );
        }

        public PublishedRestTableDetails GetValueFromRow(IDataRow row, IDataTableSchema schema)
        {
            // The table id is rebuilt from the physical name string that GenerateInsert wrote.
            return new PublishedRestTableDetails(
                new ObmeDor.SqlGraph.RestResultTableId((string)row[schema.Ordinal(TableIdColumn)]),
                (string)row[schema.Ordinal(SerializedSummaryColumn)]
            );
        }

        /// <summary>
        /// Writes all four columns; the two ids are written as their ToString text, which
        /// GetKeyFromRow reads back with Guid.Parse.
        /// </summary>
        public QInsert GenerateInsert(PelvazoTableId tableId, PublishedRestTableKey key, PublishedRestTableDetails value)
        {
            var insert = new QInsert(tableId);
            insert
                .AddColumnValuePair(
                    new QColumn(PublishedRestTablesRepositorySchema.PipelineIdColumn),
                    new QLiteral(
                        PublishedRestTablesRepositorySchema.PipelineIdDataType,
                        key.PipelineId.ToString()
                    )
                );
            insert
                .AddColumnValuePair(
                    new QColumn(PublishedRestTablesRepositorySchema.StepIdColumn),
                    new QLiteral(
                        PublishedRestTablesRepositorySchema.StepIdDataType,
                        key.StepId.ToString()
                    )
                );
            // Only the physical name is stored, limited by TableIdDataType's length.
            insert
                .AddColumnValuePair(
                    new QColumn(PublishedRestTablesRepositorySchema.TableIdColumn),
                    new QLiteral(
                        PublishedRestTablesRepositorySchema.TableIdDataType,
                        value.TableId.PhysicalName
                    )
                );
            insert.AddColumnValuePair(
                new QColumn(PublishedRestTablesRepositorySchema.SerializedSummaryColumn),
                new QLiteral(
                    PublishedRestTablesRepositorySchema.SerializedSummaryDataType,
                    value.EndpointConfigurationSummary
                )
            );
            return insert;
        }
    }
}

/// <summary>
/// Registered as a single instance of the factory interface; each CreateRepository call wraps the
/// given executor in a new repository that shares the one summary provider.
/// </summary>
[SingleInstance(As = [typeof(IPublishedRestTablesRepositoryFactory)])]
public class PublishedRestTablesRepositoryFactory(IPublishedRestConfigurationSummaryProvider configSummaryProvider)
    : IPublishedRestTablesRepositoryFactory
{
    public IPublishedRestTablesRepository CreateRepository(IWarehouseCommandExecutor commandExecutor)
    {
        return new PublishedRestTablesRepository(commandExecutor, configSummaryProvider);
    }
}
