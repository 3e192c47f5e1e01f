/*
 * Builds a SQL select over a pipeline's input rows that left-joins related tables along each
 * lookup path, adds every lookup's output column, and adds a computed timestamp column. The public
 * builder checks what kind of source it was given and then creates a fresh InnerLookupQueryBuilder
 * for each call. That inner builder holds mutable per-query state: an alias counter, the join
 * table reached by each lookup at each level, and metadata flags for each join. Joins are created
 * level by level, so a deeper path part always joins onto a table from an earlier level. The
 * timestamp column is built last, because it reads the finished join list and flags. Incremental
 * add-and-update queries also get timestamp constraints on those joins that are filterable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using OneOf;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

/// <summary>
/// Registered as a single instance: the class keeps only injected dependencies, and all per-query
/// state lives in the InnerLookupQueryBuilder that each call creates.
/// </summary>
[SingleInstance(As = [typeof(ILookupQueryBuilder)])]
public class LookupQueryBuilder(
    IParameterListValueProvider parameterListValueProvider,
    IHistoryStepProvider historyStepProvider,
    IRelationshipJoinConstraintBuilder relationshipJoinConstraintBuilder,
    IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration,
    IInvariantStringToDataTypeConverter invariantStringConverter,
    ILookupColumnReferenceResolver lookupColumnReferenceResolver,
    FancyLookupQueryHelper fancyLookupQueryHelper
  ) : ILookupQueryBuilder
{
  /// <summary>
  /// These dependencies are not used directly here; they are handed on to each
  /// InnerLookupQueryBuilder.
  /// </summary>
  private readonly IParameterListValueProvider _parameterListValueProvider                = parameterListValueProvider;
  private readonly IHistoryStepProvider        _historyStepProvider                       = historyStepProvider;
  private readonly IRelationshipJoinConstraintBuilder _relationshipJoinConstraintBuilder  = relationshipJoinConstraintBuilder;
  private readonly IDerivedIncrementalLoadTypeConfiguration _derivedIncrementalLoadTypeConfiguration = derivedIncrementalLoadTypeConfiguration;
  private readonly IInvariantStringToDataTypeConverter        _invariantStringConverter                       = invariantStringConverter;
  private readonly ILookupColumnReferenceResolver             _lookupColumnReferenceResolver                  = lookupColumnReferenceResolver;
  private readonly FancyLookupQueryHelper                     _fancyLookupQueryHelper                        = fancyLookupQueryHelper;

  /// <summary>
  /// The generator lambda builds a new QTable over the same source under whatever alias it is
  /// given. CreateJoin uses it when a relationship's primary key is the host pipeline, so a
  /// self-lookup joins the source table again under a Lookup_n alias, while the root itself is
  /// aliased Host.
  /// </summary>
  public IQuerySql GenerateQuery(
    ITableId                    sourceTable,
    ITableIdGenerator           pipelineTableIdGenerator,
    IPipelineTableSchema        inputSchema,
    IReadOnlyList<IHydratedLookupSettings> lookupColumns,
    IPipeline                                                                      pipeline,
    IPipelineParametersProvider pipelineParametersProvider,
    ActualLoadType              actualLoadType,
    INamedTableIdResolver       namedTableIdResolver
  )
  {
    return new InnerLookupQueryBuilder(
        alias => new QTable(sourceTable) { ExplicitAlias = alias },
        pipelineTableIdGenerator,
        lookupColumns,
        inputSchema,
        pipeline,
        _parameterListValueProvider,
        _historyStepProvider,
        _relationshipJoinConstraintBuilder,
        namedTableIdResolver,
        _derivedIncrementalLoadTypeConfiguration,
        pipelineParametersProvider,
        _invariantStringConverter,
        _lookupColumnReferenceResolver
      )
      // infer that there are no unfilterable lookup columns for non-incremental queries
      .GenerateQuery(new QTable(sourceTable) { ExplicitAlias = InitialTableAlias }, actualLoadType,
        [], false);
  }

  /// <summary>
  /// The CTE source and the table source are built the same way and differ only in how the root and
  /// any self-join reference the source.
  /// </summary>
  public IQuerySql GenerateIncrementalQuery(
    ISelectSource               sourceQuery,
    ITableIdGenerator           pipelineTableIdGenerator,
    IPipelineTableSchema        inputSchema,
    IReadOnlyList<IHydratedLookupSettings> lookupColumns,
    IPipeline                         pipeline,
    IStep                       step,
    IPipelineParametersProvider pipelineParametersProvider,
    ActualLoadType              actualLoadType,
    INamedTableIdResolver       namedTableIdResolver
  )
  {
    switch (sourceQuery)
    {
      case IQuerySql querySql:
      {
        // The alias names the WITH statement and is reused by every self-join reference, so a
        // query without one cannot be referenced.
        if (querySql.ExplicitAlias == null)
        {
          throw new InvalidOperationException("Incremental query must have an explicit alias");
        }

        // Columns in this set keep their final join unfilterable, so no timestamp constraint is
        // added to that join in AddJoinsForLevel.
        var unfilterableColumns = _fancyLookupQueryHelper.UnfilterableColumnsForStep(pipeline, step);

        // Self-joins point at the CTE by its alias instead of at a base table, so the CTE is read
        // again under a Lookup_n alias.
        var queryBuilder = new InnerLookupQueryBuilder(
          _ => new QCteIdentifier(querySql.ExplicitAlias, _),
          pipelineTableIdGenerator,
          lookupColumns,
          inputSchema,
          pipeline,
          _parameterListValueProvider,
          _historyStepProvider,
          _relationshipJoinConstraintBuilder,
          namedTableIdResolver,
          _derivedIncrementalLoadTypeConfiguration,
          pipelineParametersProvider,
          _invariantStringConverter,
          _lookupColumnReferenceResolver
        );
        // The root is a QCteQuery aliased Host; it also exposes the CTE's columns, which lets
        // CreateIncrementalLookupTimestampColumn reuse an existing Pelvazo_LookupTimestamp column
        // from it.
        var incrementalQuery = queryBuilder.GenerateQuery(new QCteQuery(querySql, querySql.ExplicitAlias, InitialTableAlias), actualLoadType, unfilterableColumns, true);

        // The CTE is attached as a WITH statement after building, so the Host root and any
        // self-join identifiers that refer to it by alias can be resolved.
        incrementalQuery?.AddWithStatement(querySql.ExplicitAlias, querySql);
        return incrementalQuery;
      }
        
      // QTable is a record, so each with-expression copies the table with a new alias and leaves
      // the caller's instance unchanged.
      case QTable querySqlSource:
      {
        var unfilterableColumns = _fancyLookupQueryHelper.UnfilterableColumnsForStep(pipeline, step);

        var queryBuilder = new InnerLookupQueryBuilder(
          _ => querySqlSource with { ExplicitAlias = _ },
          pipelineTableIdGenerator,
          lookupColumns,
          inputSchema,
          pipeline,
          _parameterListValueProvider,
          _historyStepProvider,
          _relationshipJoinConstraintBuilder,
          namedTableIdResolver,
          _derivedIncrementalLoadTypeConfiguration,
          pipelineParametersProvider,
          _invariantStringConverter,
          _lookupColumnReferenceResolver
        );

        return queryBuilder.GenerateQuery(querySqlSource with { ExplicitAlias = InitialTableAlias }, actualLoadType, unfilterableColumns, true);
      }
        
      default:
        // Any other ISelectSource is rejected before any state is built.
        throw new InvalidOperationException("Incremental query source must be a table or a query");
    }
  }

  /// <summary>
  /// The alias used by loaded pipelines for the columns of the pipeline.
  /// </summary>
  /// <remarks>
  /// This can't be the path to the originating source as lookup columns can be pointed at webtables, query tables or warehouse tables
  /// Which means that we can't use the table name as the alias for columns in the query.
  ///
  /// Lookup paths can be recursive, so we can't use recursion to generate joins. Instead we build deeper and deeper levels of
  /// joins until all the paths are exhausted.
  /// </remarks>
  private const string InitialTableAlias = "Host";

  /// <summary>
  /// Carries state between its methods, and AddLookupJoins resets that state at the start of each
  /// GenerateQuery call.
  /// </summary>
  private class InnerLookupQueryBuilder(
    Func<string, ISelectSource> sourceTableGenerator,
    ITableIdGenerator pipelineTableIdGenerator,
    IReadOnlyList<IHydratedLookupSettings> lookupColumns,
    IPipelineTableSchema inputSchema,
    IPipeline hostPipeline,
    IParameterListValueProvider parameterListValueProvider,
    IHistoryStepProvider historyStepProvider,
    IRelationshipJoinConstraintBuilder relationshipJoinConstraintBuilder,
    INamedTableIdResolver namedTableIdResolver,
    IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration,
    IPipelineParametersProvider pipelineParametersProvider,
    IInvariantStringToDataTypeConverter invariantStringConverter,
    ILookupColumnReferenceResolver lookupColumnReferenceResolver
  )
  {
    /// <summary>
    /// Counter behind the Lookup_0, Lookup_1 aliases; it advances only when FindOrCreateJoin
    /// actually creates a join.
    /// </summary>
    private int                                                _aliasNo;
    /// <summary>
    /// Compared by id with relationship and provider references to detect relationships that point
    /// back at the host pipeline.
    /// </summary>
    private InstanceRelationshipProviderReference              _hostPipelineReference;
    /// <summary>
    /// Maps (lookup output column, level) to the table that lookup reached at that level, so the
    /// next level knows which table to join from.
    /// </summary>
    private Dictionary<LookupPartIdentifier, ISelectSource>    _createdJoinTables;
    /// <summary>
    /// Filled once per query with TimestampColumnRequired for every lookup, so the path walk is not
    /// repeated for each level.
    /// </summary>
    private Dictionary<IHydratedLookupSettings, bool>          _lookupRequiresTimestampCache;
    /// <summary>
    /// Flags for each join; CreateJoin sets availability, and AddJoinsForLevel then ORs in the
    /// required and unfilterable flags.
    /// </summary>
    private Dictionary<QJoin, JoinMetadata>                    _joinMetadata;

    /// <summary>
    /// Order matters: the host columns come first, then the joins with the lookup columns, and the
    /// timestamp column last, because it is built from the final join list and metadata.
    /// </summary>
    public QSelect GenerateQuery(ISelectSource selectSource, ActualLoadType actualLoadType,
      HashSet<ColumnId> unfilterableColumns, bool incrementalQuery)
    {
      var query = new QSelect(selectSource);

      // The warehouse modified-time column is left out here; when present it is replaced by the
      // computed timestamp column added below.
      query.AddColumns(inputSchema.Columns.Where(c => !c.IsWarehouseModifiedTimeColumn())
        .Select(c => new QColumn(c.Name.Database) { Table = selectSource }));

      AddLookupJoins(query, selectSource, actualLoadType, unfilterableColumns, incrementalQuery);

      // With no modified-time column in the input schema, no timestamp column and no
      // processing-timestamp join are added.
      if (inputSchema.Columns.Any(c => c.IsWarehouseModifiedTimeColumn()))
      {
        AddTimestampColumn(query, selectSource, actualLoadType, incrementalQuery);
      }

      return query;
    }

    /// <summary>
    /// Adds lookup joins to a query, ordered to address the table dependency problem with recursive lookups.
    /// </summary>
    /// <remarks>
    /// We can't be sure that a lookup path that goes deeper is defined before other lookup paths use it.
    /// So we add joins in layers. If we are 3 levels deep, we add joins that are level 0 first, then level 1, then level 2.
    /// </remarks>
    private void AddLookupJoins(QSelect query, ISelectSource root, ActualLoadType actualLoadType, HashSet<ColumnId> unfilterableColumns,
      bool incrementalQuery)
    {
      // All state is reset here, so no alias numbers, tables or metadata carry over from an
      // earlier run.
      _aliasNo                 = 0;
      _hostPipelineReference   = new InstanceRelationshipProviderReference(hostPipeline.State);
      _createdJoinTables       = new Dictionary<LookupPartIdentifier, ISelectSource>();
      _lookupRequiresTimestampCache =
        lookupColumns.ToDictionary(lookup => lookup, lookup => TimestampColumnRequired(lookup));
      _joinMetadata            = new Dictionary<QJoin, JoinMetadata>();

      // DefaultIfEmpty makes this 0 when there are no lookups, so no joins are added. Paths of
      // length 1 and 3 give levels 0, 1 and 2, and the shorter path only takes part at level 0.
      var deepestLookupPath = lookupColumns.Select(c => c.LookupPath.Count).DefaultIfEmpty().Max();
      for (var level = 0; level < deepestLookupPath; level++)
      {
        AddJoinsForLevel(query, level, root, actualLoadType, unfilterableColumns, incrementalQuery);
      }
    }

    private void AddJoinsForLevel(QSelect query, int level, ISelectSource root,
      ActualLoadType actualLoadType,
      HashSet<ColumnId> unfilterableColumns,
      bool incrementalQuery)
    {
      // At level 0 the root is the only table joins can start from; at later levels every distinct
      // table created one level up can be. Each one maps to the joins made from it at this level,
      // which is where deduplication happens.
      var possibleJoinTables = level == 0
        ? new Dictionary<ISelectSource, List<(ILookupPathPart, QJoin, ISelectSource)>> { [root] = [] }
        : _createdJoinTables.Where(kv => kv.Key.Level == level - 1)
          .Select(kv => kv.Value)
          .Distinct()
          .ToDictionary(
            table => table,
            _ => new List<(ILookupPathPart, QJoin, ISelectSource)>());

      // Only lookups whose path reaches this level take part; shorter ones have already added
      // their columns.
      foreach (var lookupSettings in lookupColumns.Where(c => c.LookupPath.Count > level))
      {
        // Looks up the table this same lookup stored at level - 1 during the previous pass.
        var previousJoinTable = level == 0 ? root : _createdJoinTables[LookupPartIdentifier.PreviousLevel(lookupSettings, level)];
        var joinsFromPreviousJoinTable = possibleJoinTables[previousJoinTable];
        // Lookups with equivalent path parts from the same previous table share one join and one
        // alias.
        var (lookupJoin, joinTable) = FindOrCreateJoin(lookupSettings.LookupPath[level], previousJoinTable, joinsFromPreviousJoinTable);

        // A shared join collects flags from every lookup that uses it; with-expressions only ever
        // set flags to true, so one lookup needing a timestamp or blocking filtering is enough.
        var meta = _joinMetadata.Get(lookupJoin) ?? new JoinMetadata(false, false, false);
        if (_lookupRequiresTimestampCache.Get(lookupSettings))
        {
          meta = meta with { TimestampColumnRequired = true };
        }
        
        // A join stays filterable only in an incremental query, at this lookup's last level, and
        // when its output column is not in the unfilterable set. Every intermediate join is
        // therefore unfilterable. For a path of two in an incremental query, the level-0 join is
        // unfilterable and the level-1 join may be filterable.
        if (!incrementalQuery || !IsLastLevel(lookupSettings, level) ||
            unfilterableColumns.Contains(lookupSettings.OutputColumnId))
        {
          meta = meta with { JoinIsUnfilterable = true };
        }

        _joinMetadata[lookupJoin] = meta;

        if (IsLastLevel(lookupSettings, level))
        {
          // The column is resolved against the input schema and lookup settings but read from the
          // joined table; a failed resolution stops the whole query build.
          var lookupColumn = lookupColumnReferenceResolver.Resolve(inputSchema, lookupSettings)
                             ?? throw new InvalidOperationException(
                               $"Lookup column not found in schema: {lookupSettings.LookupColumn.Name?.Value}");

          var qColumn = new QColumn(
            lookupColumn.Name.Database,
            lookupSettings.Name.Database
          ) { Table = joinTable };

          // A cast to the lookup's final data type is added only when the types differ and
          // IsSafeImplicitCast rejects an implicit conversion.
          if (lookupColumn.DataType != lookupSettings.FinalDataType && !IsSafeImplicitCast(lookupColumn, lookupSettings))
          {
            qColumn = qColumn with
            {
              DataType = lookupSettings.FinalDataType.ToSqlDataType(),
              ExplicitCast = true
            };
          }

          query.AddColumn(qColumn);

          // Only full, non-incremental materialisations get the extra timestamp columns for each
          // lookup, and only while the switch is on.
          if(incrementalQuery == false && ModellerCoreSwitch.AdditionalLookupTimestampColumns.Enabled)
          {
            AddAdditionalLookupTimestampColumnsToQuery(query, lookupSettings, joinTable);
          }
        }

        // Stored under this level, so the next level's PreviousLevel key finds it.
        _createdJoinTables[LookupPartIdentifier.CurrentLevel(lookupSettings, level)] = joinTable;
      }

      // Joins are emitted only after every lookup at this level has run, because shared joins get
      // their final flags only then. Emitting level by level means a join's constraint only refers
      // to tables joined earlier.
      foreach (var lookupJoin in possibleJoinTables.Values.SelectMany(list => list)
                 .Select(j => j.Item2))
      {
        if (incrementalQuery && actualLoadType is AddAndUpdate)
        {
          var meta = _joinMetadata.Get(lookupJoin);
          // The filter needs both a filterable join and a pk table that has its own modified-time
          // column.
          if (meta is { JoinIsUnfilterable: false, TimestampColumnAvailable: true })
          {
            // The cast holds because the is-check above already matched AddAndUpdate.
            var constraint = IncrementalQueryTimestampConstraint(lookupJoin, (AddAndUpdate)actualLoadType); 
            lookupJoin.AddConstraint(constraint);
          }
        }

        query.AddJoinStatement(lookupJoin);
      }
    }

    /// <summary>
    /// Returns the join and the table it exposes; a new join is also recorded in the caller's list
    /// so later lookups at this level can reuse it.
    /// </summary>
    private (QJoin, ISelectSource) FindOrCreateJoin(ILookupPathPart pathPart, ISelectSource previousJoinTable, List<(ILookupPathPart, QJoin, ISelectSource)> joinsFromPreviousJoinTable)
    {
      var join = FindJoin(joinsFromPreviousJoinTable, pathPart);
      if (join != null)
      {
        return join.Value;
      }

      var (qJoin, createdJoinTable) = CreateJoin(previousJoinTable, pathPart, $"Lookup_{_aliasNo++}");
      joinsFromPreviousJoinTable.Add((pathPart, qJoin, createdJoinTable));

      return (qJoin, createdJoinTable);
    }
    
    /// <summary>
    /// A path with 3 parts has its last level at 2.
    /// </summary>
    private static bool IsLastLevel(IHydratedLookupSettings lookupSettings, int level) => lookupSettings.LookupPath.Count - 1 == level;

    /// <summary>
    /// Gives null when no candidate is equivalent or when more than one is, and either way the
    /// caller creates a new join.
    /// </summary>
    private static (QJoin, ISelectSource)? FindJoin(List<(ILookupPathPart, QJoin, ISelectSource)> candidates, ILookupPathPart part)
    {
      var maybeMatch = candidates.SingleOrNoneIfMore(candidate => LookupPathPartHelper.AreEquivalent(candidate.Item1, part));
      return maybeMatch.Select(c => (c.Item2, c.Item3)).OrNullable();
    }

    /// <summary>
    /// The pk side is the host source under the given alias when the relationship's primary key is
    /// the host pipeline; otherwise it is the warehouse table of the resolved primary-key pipeline.
    /// The join is always a LEFT join.
    /// </summary>
    private (QJoin, ISelectSource) CreateJoin(ISelectSource fkTable, ILookupPathPart part, string alias)
    {
      var relationship = part.RelationshipReference.Resolve() ??
                         throw new InvalidOperationException("Relationship is not resolvable");

      // This compares the relationship provider reference with the host, and the result picks
      // which schema and parameter resolver describe the foreign-key side below.
      var primaryKeyIsHostPipeline = part.RelationshipReference.RelationshipProviderReference.IdEquals(_hostPipelineReference);

      // The single var pattern only binds the resolved primary-key pipeline, so it can be used
      // three times in the tuple.
      var (pkTable, pkSchema, pkPipeline) =
        _hostPipelineReference.IdEquals(relationship.PrimaryKeyReference)
          ? (sourceTableGenerator(alias), inputSchema, hostPipeline)
          : RelationshipExtensions.ResolvePrimaryKey(relationship) switch
          {
            var pkPipe => (new QTable(pipelineTableIdGenerator.CreateWarehouseTableId(pkPipe)) { ExplicitAlias = alias }, pkPipe.Schema, pkPipe)
          };

      var qJoin = new QJoin(pkTable, QJoinType.Left);
      // A local provider reference that is not the host throws; a remote one supplies its own
      // schema and parameter resolver.
      var (lookupSchema, parameterResolver) = primaryKeyIsHostPipeline
        ? (inputSchema, new ParameterResolver(pipelineParametersProvider.ParametersFor(hostPipeline)))
        : part.RelationshipReference.RelationshipProviderReference.Match<(IPipelineTableSchema, IParameterResolver)>(
            local => throw new LocalRelationshipProviderReferenceNotExpectedException(_hostPipelineReference.Name, local.Name),
            remote => (remote.Schema, remote.CreateParameterResolver(pipelineParametersProvider))
          );

      qJoin.AddConstraint(GenerateConstraint(
        relationship,
        fkTable,
        pkTable,
        lookupSchema,
        pkSchema,
        pkPipeline,
        parameterResolver
      ));

      // New joins start as not required and not unfilterable, and are marked available only if the
      // pk schema has a modified-time column.
      _joinMetadata[qJoin] = new JoinMetadata(
        false,
        pkSchema.Columns.Any(c => c.IsWarehouseModifiedTimeColumn()),
        false
      );
      return (qJoin, pkTable);
    }

    /// <summary>
    /// Both relationship kinds produce one constraint for the join, with columns bound to the fk
    /// and pk aliases.
    /// </summary>
    private IConstraint GenerateConstraint(
      IRelationship relationship,
      ISelectSource fkTable,
      ISelectSource pkTable,
      IPipelineTableSchema foreignKeySchema,
      IPipelineTableSchema primaryKeySchema,
      IPipeline pkPipeline,
      IParameterResolver foreignKeyParameterResolver
    )
    {
      return relationship.Match(
        cube =>
        {
          // One constraint per column mapping; the sequence is lazy until ToArray below.
          var mappingConstraints = cube
            .Mappings.Select(
              mapping => relationshipJoinConstraintBuilder.CreateConstraint(
                mapping,
                foreignKeySchema,
                primaryKeySchema,
                fkTable,
                pkTable
              )
            );

          // Primary-key pipelines with a history step get an extra inferred history constraint
          // that uses the foreign-key parameter resolver.
          var historyStep = historyStepProvider.GetHistoryStep(pkPipeline);
          if (historyStep != null)
          {
            mappingConstraints = mappingConstraints.Append(
              relationshipJoinConstraintBuilder.CreateInferredHistoryMappingConstraint(
                cube,
                foreignKeySchema,
                primaryKeySchema,
                fkTable,
                pkTable,
                historyStep,
                foreignKeyParameterResolver
              )
            );
          }

          // All mapping constraints are combined with AND, so every mapping has to hold for a row
          // to join.
          return new QCompositeConstraint(
            mappingConstraints.ToArray(),
            CompositeConstraintOperator.And);
        },
        flex =>
        {
          // Flex relationships are built from their root clause group, with column references
          // bound to the fk and pk tables and literals converted by the invariant string
          // converter.
          var factory = new RelationshipConstraintFactory(
            new ColumnReferenceQColumnCreator(fkTable, foreignKeySchema),
            new ColumnReferenceQColumnCreator(pkTable, primaryKeySchema),
            foreignKeySchema,
            primaryKeySchema,
            foreignKeyParameterResolver,
            parameterListValueProvider,
            new LiteralClauseExpressionCreator(invariantStringConverter)
          );

          var constraintResolver = new ConstraintBuilder<IRelationshipClause>(factory);

          return constraintResolver.Build(flex.RootClauseGroup);
        }
      );
    }

    /// <summary>
    /// Adds Pelvazo_Timestamp on the joined table &gt; the last process time as a UTC literal to
    /// the join's constraints.
    /// </summary>
    private static IConstraint IncrementalQueryTimestampConstraint(QJoin join, AddAndUpdate addAndUpdate) =>
      new QTwoExpressionConstraint(new QColumn("Pelvazo_Timestamp") { Table = join.JoinTable },
        ConstraintOperator.GreaterThan,
        new QLiteral(SqlDateTimeDataType.Utc, addAndUpdate.LastProcessTime.ToDateTimeUtc()));

    /// <summary>
    /// Each column name is taken from the input schema but read from the join table, under the
    /// lookup's name plus a suffix: a lookup named Customer gives Customer_Pelvazo_CreatedTime and
    /// Customer_Pelvazo_Timestamp. A column is added only when the input schema has it; the empty
    /// lambdas do nothing otherwise.
    /// </summary>
    private void AddAdditionalLookupTimestampColumnsToQuery(QSelect query, IHydratedLookupSettings lookup, ISelectSource joinTable)
    {
      var createdTimeColum = inputSchema.Columns
        .FirstOrNone(c => c.IsWarehouseCreatedTimeColumn());

      var modifiedTimeColumn = inputSchema.Columns
        .FirstOrNone(c => c.IsWarehouseModifiedTimeColumn());

      createdTimeColum.Do(ct =>
      {
        var createdTimeColumnName = $"{lookup.Name.Database}_{"Pelvazo_CreatedTime"}";
        query.AddColumn(new QColumn(ct.Name.Database, createdTimeColumnName)
        {
          DataType = WarehouseIncrementalLoadSchema.WarehouseTimestampColumnDataType.ToSqlDataType(),
          Table = joinTable
        });
      }, () => { });

      modifiedTimeColumn.Do(modified =>
      {
        var modifiedTimeColumnName = $"{lookup.Name.Database}_{"Pelvazo_Timestamp"}";
        query.AddColumn(new QColumn(modified.Name.Database, modifiedTimeColumnName)
        {
          DataType = WarehouseIncrementalLoadSchema.WarehouseTimestampColumnDataType.ToSqlDataType(),
          Table = joinTable
        });
      }, () => { });
    }

    /// <summary>
    /// There are three outcomes: a CASE on the recorded load type for schema-bound full builds, a
    /// passthrough plus a lookup timestamp for incremental queries, and a load-type choice made at
    /// build time otherwise.
    /// </summary>
    private void AddTimestampColumn(QSelect query, ISelectSource table, ActualLoadType actualLoadType,
      bool incrementalQuery)
    {
      // Schema binding
      // Case for normal materialization
      // Why: when we do Pelvazo_Timestamp in a query we get different behaviour through schema inference, if we define this as
      //  case list instead we are safe and will have an actual schema for the query
      if (incrementalQuery == false && ModellerCoreSwitch.SchemaBinding.Enabled)
      {
        // The join list is copied before the processing-timestamps join is added, so that join is
        // never a candidate for GREATEST.
        var joinEvaluations = query.JoinStatements.ToList();

        // The processing-timestamps table is matched to the host's warehouse table on its schema
        // and table name.
        var ptRef = new QTable(WarehouseProcessTimestampsRepositorySchema.TableId, null) { ExplicitAlias = "Pelvazo_ProcessingTimestamps" };
        var incrementalLoadTypeColum = new QColumn(WarehouseProcessTimestampsRepositorySchema.IncrementalLoadTypeColumn) { Table = ptRef };
        var schemaColum = new QColumn("Schema") { Table = ptRef };
        var tableColum = new QColumn("Table") { Table = ptRef };
        var joinProcesingTimestamps = new QJoin(ptRef, QJoinType.Left);
        var hostTable = namedTableIdResolver.Resolve(hostPipeline.WarehouseTableId);
        joinProcesingTimestamps.AddConstraint(new QTwoExpressionConstraint(schemaColum, ConstraintOperator.Equals, QLiteral.Constant(hostTable.Schema))); 
        joinProcesingTimestamps.AddConstraint(new QTwoExpressionConstraint(tableColum, ConstraintOperator.Equals, QLiteral.Constant(hostTable.Table)));

        // When the recorded incremental load type is AddOnly, the host timestamp passes through;
        // otherwise GREATEST over the qualifying lookup timestamps and the host's.
        var defination =
          new QCase(
            [
              new QCaseWhenThenStatement(
                new QTwoExpressionConstraint(
                  incrementalLoadTypeColum,
                  ConstraintOperator.Equals,
                  QLiteral.Constant("AddOnly")
                ),
                CreatePassthroughTimestampColumn(table)
              ),
            ],
            CreateTimestampColumnExpressionForNormalMaterialization(joinEvaluations, table)
          );

        query.AddColumn(new QExpressionColumn(defination, "Pelvazo_Timestamp"));
        query.AddJoinStatement(joinProcesingTimestamps);
        return;
      }
      // Incremental queries keep the host timestamp as it is and carry lookup changes separately
      // in Pelvazo_LookupTimestamp.
      if(incrementalQuery)
      {
        var joinEvaluations = query.JoinStatements.ToList();
        query.AddColumn(CreatePassthroughTimestampColumn(table));
        query.AddColumn(CreateIncrementalLookupTimestampColumn(table, joinEvaluations));
        return;
      }
      else
      {
        // Without schema binding the load type is fixed when the query is built: full and
        // add-and-update loads combine timestamps, while add-only loads pass the host value
        // through.
        var joinEvaluations = query.JoinStatements.ToList();
        var column = actualLoadType.Match(
          fullLoad => CreateTimestampColumnForNormalMaterialization(joinEvaluations, table),
          addAndUpdate => CreateTimestampColumnForNormalMaterialization(joinEvaluations, table),
          addOnly =>
            CreatePassthroughTimestampColumn(table)
        );
        query.AddColumn(column);
      }
    }

    private static QColumn CreatePassthroughTimestampColumn(ISelectSource table)
    {
      return new QColumn("Pelvazo_Timestamp") { Table = table };
    }

    /// <summary>
    /// The host column is appended last. If no join qualifies it is the only entry and is returned
    /// as is. Qualifying Lookup_0 and Lookup_2 give GREATEST(Lookup_0.Pelvazo_Timestamp,
    /// Lookup_2.Pelvazo_Timestamp, Host.Pelvazo_Timestamp) named Pelvazo_Timestamp.
    /// </summary>
    private QColumnBase CreateTimestampColumnForNormalMaterialization(IEnumerable<QJoin> joins, ISelectSource table)
    {
      var lookupTimestampColumns = joins
        .Where(j =>
        {
          var meta = _joinMetadata.Get(j);
          return meta?.TimestampColumnRequired == true && meta.TimestampColumnAvailable;
        })
        .Select(s => new QColumn("Pelvazo_Timestamp") { Table = s.JoinTable })
        .ToList();

      lookupTimestampColumns.Add(new QColumn("Pelvazo_Timestamp") { Table = table });
      if (lookupTimestampColumns.IsSingular())
      {
        return lookupTimestampColumns.Single();
      }
      
      return new QExpressionColumn(
        new QGreatestExpression(lookupTimestampColumns),
        "Pelvazo_Timestamp");
    }

    private QColumnBase CreateIncrementalLookupTimestampColumn(ISelectSource selectSource, IEnumerable<QJoin> joins)
    {
      // To avoid an unnecessary second loop - we find an existing delta column from the selectSource if it exists
      // (It should as this has to be a query incremental load)
      var selectSourceTimestampColumn =
        selectSource is QCteQuery cteQuery && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) == null
          ? cteQuery.Columns
            .FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp")
            .Select(c => new QColumn(c.ColumnName) { Table = selectSource })
          : Maybe<QColumn>.Nothing;

      // In incremental queries we only want a lookup timestamp if we either want the timestamp or if we are using it to evaluate filters
      // Prepare a Maybe with the data from the delta load, then we can union this with all evaluations
      var lookupTimestampColumns = joins
        .Where(j =>
        {
          // As in normal materialisation, availability is checked here.
          var meta = _joinMetadata.Get(j);
          return meta?.TimestampColumnRequired == true && meta.TimestampColumnAvailable;
        })
        .Select(s => new QColumn("Pelvazo_Timestamp") { Table = s.JoinTable })
        .Concat(selectSourceTimestampColumn)
        .ToList();
      if (lookupTimestampColumns.None())
      {
        // if there are none, return null as the value of the column
        return new QExpressionColumn(
          new QLiteral(SqlDateTimeDataType.Utc),
          "Pelvazo_LookupTimestamp")
        {
          DataType = SqlDateTimeDataType.Utc,
          ExplicitCast = true
        };
      }

      // If there is only one, we can use it as a column value directly
      // If there is more than one, we use a greatest function
      Func<QColumn, QColumn> fixAlias =
        col => 
          col with { Alias = "Pelvazo_LookupTimestamp" };
      
      return lookupTimestampColumns.IsSingular() 
        ? fixAlias(lookupTimestampColumns.Single()) 
        : new QExpressionColumn(
            new QGreatestExpression(lookupTimestampColumns),
            "Pelvazo_LookupTimestamp");
    }

    /// <summary>
    /// Same selection as CreateTimestampColumnForNormalMaterialization, but it returns a bare
    /// expression for the CASE's ELSE branch, since the enclosing column carries the name.
    /// </summary>
    private IExpression CreateTimestampColumnExpressionForNormalMaterialization(IEnumerable<QJoin> joins, ISelectSource table)
    {
      var lookupTimestampColumns = joins
        .Where(j =>
        {
          var meta = _joinMetadata.Get(j);
          return meta?.TimestampColumnRequired == true && meta.TimestampColumnAvailable;
        })
        .Select(s => new QColumn("Pelvazo_Timestamp") { Table = s.JoinTable })
        .ToList();

      lookupTimestampColumns.Add(new QColumn("Pelvazo_Timestamp") { Table = table });
     if (lookupTimestampColumns.IsSingular())
      {
        return lookupTimestampColumns.Single();
      }
      
      return new QGreatestExpression(lookupTimestampColumns);
    }

    /// <summary>
    /// Add-only lookups never need a timestamp. Any other lookup needs one as soon as one
    /// primary-key pipeline on its path is not add-only, even if the others are.
    /// </summary>
    private bool TimestampColumnRequired(IHydratedLookupSettings lookupSettings)
    {
      if (!lookupSettings.IsAddOnly)
      {
        // If we need a delta load of the timestamp data we can't bother doing more work for one false result
        return lookupSettings
          .LookupPath
          .Select(s => s.RelationshipReference.Resolve().PrimaryKeyReference.Resolve())
          .Any(p => !IsAddOnly(p));
      }
      return false;
    }
    
    /// <summary>
    /// Only data source table and query loaders can count as add-only; every other loader kind
    /// reports false.
    /// </summary>
    private bool IsAddOnly(IPipeline addOnlyCandidate)
    {
      return addOnlyCandidate.Match(
        dataSourceTableLoader => IsAddOnly(dataSourceTableLoader),
        dataSourceQueryLoader => IsAddOnly(dataSourceQueryLoader),
        dateSettingsLoader => false,
        dataEntryLoader => false,
        pipelineLoader => false,
        warehouseQueryLoader => false
      );
    }

    /// <summary>
    /// One-time source loads always count as add-only; otherwise both the quick and the default
    /// derived incremental types must be Add.
    /// </summary>
    private bool IsAddOnly(IPipeline<IFromDataSourceLoader> pipeline)
    {
      if (pipeline.Loader.SourceLoadType == SourceLoadType.OneTime)
      {
        return true;
      }

      var incrementalLoadTypeConfiguration = derivedIncrementalLoadTypeConfiguration.Get(pipeline);
      
      return incrementalLoadTypeConfiguration.QuickIncrementalType == IncrementalLoadType.Add &&
             incrementalLoadTypeConfiguration.DefaultIncrementalType == IncrementalLoadType.Add;
    }

    /// <summary>
    /// We can implicitly cast a number to a string for lookup authors, avoiding the need for an explicit cast.
    /// Note that we can not implicitly cast everything safely, there are parsing exceptions to consider, particularly
    /// with things like dates.
    /// </summary>
    private static bool IsSafeImplicitCast(
      IColumn       lookupColumn,
      IHydratedLookupSettings lookup
    ) => ModellerCoreSwitch.LessSqlCasting.Enabled &&
         lookupColumn.DataType.CanImplicitCastSafelyTo(lookup.FinalDataType);
  }

  /// <summary>
  /// Fields are positional, so the constructor calls must keep the order required, available,
  /// unfilterable.
  /// </summary>
  private record JoinMetadata(bool TimestampColumnRequired, bool TimestampColumnAvailable, bool JoinIsUnfilterable);

  /// <summary>
  /// Keyed by the lookup's output column, not by the join, so each lookup tracks its own table per
  /// level even when it shares joins. Record equality makes equal pairs match as dictionary keys.
  /// </summary>
  private record LookupPartIdentifier(ColumnId LookupColumn, int Level)
  {
    public static LookupPartIdentifier CurrentLevel(IHydratedLookupSettings lookup, int level) =>
      new(lookup.OutputColumnId, level);

    /// <summary>
    /// For a lookup at level 2 this gives (output column, 1), the key stored during the previous
    /// level.
    /// </summary>
    public static LookupPartIdentifier PreviousLevel(IHydratedLookupSettings lookup, int level) =>
      new(lookup.OutputColumnId, level - 1);
  }

  /// <summary>
  /// Renders SQL as a reference to the CTE under the initial alias through QCteIdentifier, while
  /// exposing the wrapped query's columns.
  /// </summary>
  private class QCteQuery(IQuerySql query, string explicitAlias, string initialTableAlias) : ISelectSource
  {
    private readonly QCteIdentifier _cteIdentifier = new(explicitAlias, initialTableAlias);

    public string GenerateSelectSourceSql(IQuerySqlGenerator generator) => _cteIdentifier.GenerateSelectSourceSql(generator);

    public string ResolveAlias(INamedTableIdResolver tableIdResolver) => _cteIdentifier.ResolveAlias(tableIdResolver);

    public bool RequiresBrackets => _cteIdentifier.RequiresBrackets;

    public IEnumerable<QColumnBase> Columns => query.Columns;
  }
}
