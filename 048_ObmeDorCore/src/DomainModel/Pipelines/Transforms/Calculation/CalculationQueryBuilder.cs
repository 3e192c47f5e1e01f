/*
 * Builds the SQL SELECT for a calculation transform step. The query reads the input table, or an
 * upstream query used as a CTE, and passes through every input column except the warehouse
 * modified time column. It then appends one computed column per calculation setting. Calculation
 * templates that declare CTE queries add WITH statements (one per template and CTE index) plus
 * LEFT JOINs, and token replacers hand the join aliases to the column expressions. The joins
 * dictionary, keyed by a template-and-join-columns string, links the join step to the column step,
 * so Joins must run before GenerateQColumn. When override conditions apply, the timestamp column
 * is rewritten into a CASE, and a single-column variant serves data-type detection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using OneOf;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates;
using ObmeDor.CalculationTemplates.Metadata;
using ObmeDor.CalculationTemplates.Metadata.Settings;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

/// <summary>
/// Registered as one shared instance. It holds only the three injected services, so separate query
/// builds share no per-query state.
/// </summary>
[SingleInstance(As = [typeof(ICalculationQueryBuilder)])]
public class CalculationQueryBuilder : ICalculationQueryBuilder {
  private readonly IParameterListValueProvider _parameterListValueProvider;
  private readonly ICalculationTemplates _calculationTemplates;
  private readonly IParameterTokenReplacer _parameterTokenReplacer;

  /// <summary>
  /// Fixed alias given to the source table or upstream CTE in every query.
  /// SourceTableAliasSqlTokenReplacer is built from this same value, so template tokens that refer
  /// to the source resolve to it.
  /// </summary>
  private const string InTableAlias = "InAlias-9iVqtI3GK8";

  public CalculationQueryBuilder(IParameterListValueProvider parameterListValueProvider, ICalculationTemplates calculationTemplates, IParameterTokenReplacer parameterTokenReplacer) {
    _parameterListValueProvider = parameterListValueProvider;
    _calculationTemplates = calculationTemplates;
    _parameterTokenReplacer = parameterTokenReplacer;
  }

  /// <summary>
  /// Full, non-incremental query. The source table is aliased with InTableAlias, step number 0 goes
  /// into CTE aliases, and no upstream query is passed, so the lookup-timestamp passthrough never
  /// applies.
  /// </summary>
  public IQuerySql GenerateQuery(ITableId sourceTable, ITableIdGenerator pipelineTableIdGenerator, IPipelineTableSchema inputSchema, IHydratedCalculationTransformSettings calculationTransformSettings, IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider) {
    return GenerateQuery(
      new QTable(sourceTable, InTableAlias),
      pipelineTableIdGenerator,
      inputSchema,
      calculationTransformSettings,
      pipeline,
      pipelineParametersProvider,
      SourceTableSqlTokenReplacer.ForTable(sourceTable),
      0,
      null,
      false
      );
  }

  public IQuerySql GenerateIncrementalQuery(ISelectSource sourceQuery, ITableIdGenerator pipelineTableIdGenerator, IPipelineTableSchema inputSchema, IHydratedCalculationTransformSettings calculationTransformSettings, IPipeline pipeline, IStep step, IPipelineParametersProvider pipelineParametersProvider) {
    // Dispatches on the kind of upstream source. A query is referenced as a CTE by its explicit
    // alias, and a plain table is re-aliased. A query without an alias, or any other source type,
    // throws.
    switch (sourceQuery) {
      case IQuerySql { ExplicitAlias: not null } query: {
          // The step number is the 1-based position of the step in the pipeline; the third step
          // yields 3, which puts "_S3_" into its CTE aliases so they differ from other steps'
          // CTEs. A step missing from the list gives IndexOf -1 and so number 0, the same as the
          // full query.
          var stepNumber = pipeline.Steps.IndexOf(step) + 1;
          var incrementalQuery = GenerateQuery(
            new QCteIdentifier(query.ExplicitAlias, InTableAlias),
            pipelineTableIdGenerator,
            inputSchema,
            calculationTransformSettings,
            pipeline,
            pipelineParametersProvider,
            SourceTableSqlTokenReplacer.ForIdentifier(query.ExplicitAlias),
            stepNumber,
            query,
            true
          );
          // The upstream query is added as a WITH statement under its alias after the template
          // CTEs, so the outer select can reference it through the QCteIdentifier. This is skipped
          // when no query was built because there are no calculation settings.
          if (incrementalQuery is { } q) {
            q.AddWithStatement(query.ExplicitAlias, query);
          }
          return incrementalQuery;
        }
      case IQuerySql { ExplicitAlias: null }:
        throw new InvalidOperationException("Incremental query must have an explicit alias");
      case QTable table: {
          var stepNumber = pipeline.Steps.IndexOf(step) + 1;
          // The table keeps its id but gets InTableAlias through a record copy. No upstream query
          // is passed, so no lookup timestamp is forwarded on this path.
          return GenerateQuery(
            table with { ExplicitAlias = InTableAlias },
            pipelineTableIdGenerator,
            inputSchema,
            calculationTransformSettings,
            pipeline,
            pipelineParametersProvider,
            SourceTableSqlTokenReplacer.ForTable(table.Id),
            stepNumber,
            null,
            true
          );
        }
      default:
        throw new InvalidOperationException("Incremental query source must be a table or a query");
    }
  }

  /// <summary>
  /// Core builder shared by both public entry points. The order matters: WITH statements first,
  /// then joins, then passthrough columns, then calculated columns (which read the joins
  /// dictionary), then the timestamp column, then the optional lookup timestamp.
  /// </summary>
  private QSelect GenerateQuery(ISelectSource selectSource, ITableIdGenerator pipelineTableIdGenerator, IPipelineTableSchema inputSchema, IHydratedCalculationTransformSettings calculationTransformSettings, IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider, SourceTableSqlTokenReplacer sourceTokenReplacer, int stepNumber, IQuerySql? sourceQuery, bool incrementalQuery)
  {
    var calculationColumns = calculationTransformSettings.ColumnSettings;
    // With no calculation settings, no query is built and null is returned. The incremental entry
    // point checks for this before adding its WITH statement.
    if (calculationColumns.None()) {
      return null;
    }
    var parameterResolver = new ParameterResolver(
      pipelineParametersProvider.ParametersFor(pipeline)
    );

    var select = new QSelect(selectSource);
    // Each setting is expanded through AsCalculationTemplate. WithExpressions keeps one entry per
    // template id, so two columns using the same template share one set of CTEs.
    foreach (var with in WithExpressions(calculationColumns.SelectMany(c => c.AsCalculationTemplate()), pipelineTableIdGenerator, parameterResolver, stepNumber)) {
      select.AddWithStatement(with.Item1, with.Item2);
    }
    // Joins returns a dictionary keyed by join hash. It is passed on to GenerateQColumn so that
    // each template column finds the aliases of the joins built for it.
    var joinExpressions = Joins(calculationColumns.SelectMany(c => c.AsCalculationTemplate()), pipelineTableIdGenerator, parameterResolver, inputSchema, selectSource, sourceTokenReplacer, stepNumber);
    foreach (var join in joinExpressions.Values.SelectMany(j => j.Joins)) {
      select.AddJoinStatement(join);
    }
    // Every input column is passed through, qualified with the source, except the warehouse
    // modified time column. That column is re-added at the end, possibly wrapped in a CASE.
    select.AddColumns(inputSchema.Columns.Where(c => !c.IsWarehouseModifiedTimeColumn()).Select(c => new QColumn(c.Name.Database) { Table = selectSource }));
    select.AddColumns(calculationColumns.Select(calculation => GenerateQColumn(calculation, selectSource, inputSchema, parameterResolver, pipelineTableIdGenerator, joinExpressions, sourceTokenReplacer)));

    // The timestamp column is emitted only when the input schema has one, and it always comes
    // after the calculated columns.
    if (inputSchema.Columns.Any(c => c.IsWarehouseModifiedTimeColumn())) {
      select.AddColumn(GenerateTimestampColumn(calculationColumns, selectSource, pipelineTableIdGenerator));
    }
    // In incremental mode with an upstream query, the lookup timestamp is forwarded from that
    // query when the input schema does not list it. If the schema did list it, it would already be
    // among the passthrough columns.
    if (incrementalQuery && sourceQuery is not null && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) is null) {
      sourceQuery.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp").Do(c => {
        select.AddColumn(new QColumn(c.ColumnName) { Table = selectSource });
      });
    }
    return select;
  }

  /// <summary>
  /// Only SQL-expression settings contribute conditions here, and only when the override switch is
  /// enabled and the setting's condition is non-empty. Time zone and template settings map to null
  /// and are dropped by NotNull.
  /// </summary>
  private static QColumnBase GenerateTimestampColumn(IReadOnlyList<IHydratedCalculationSettings> calculationColumns, ISelectSource selectSource, ITableIdGenerator tableIdGenerator) {

    IConstraint[] constraints = calculationColumns
      .Select(c => c.Match(
        sqlExpression => ModellerCoreSwitch.IncrementalOverrideConditions.Enabled && !string.IsNullOrEmpty(sqlExpression.IncrementalOverrideCondition)
          ? new QRawConstraint(sqlExpression.IncrementalOverrideCondition)
          : null,
        _ => null,
        _ => null
      ))
      .NotNull().ToArray();
    // Conditions A and B give CASE WHEN (A OR B) THEN the TOP 1 Pelvazo_Timestamp from the process
    // timestamp table, ELSE the source's Pelvazo_Timestamp, aliased Pelvazo_Timestamp.
    if (constraints.Any()) {
      var timestampSubquery = new QScalarSubquery(tableIdGenerator.CreateProcessTimestampTableId(), "Pelvazo_Timestamp");
      return new QExpressionColumn(
        new QCase([
          new QCaseWhenThenStatement(
            new QCompositeConstraint(
              constraints,
              CompositeConstraintOperator.Or
            ),
            timestampSubquery
          )
        ], new QColumn("Pelvazo_Timestamp") { Table = selectSource }),
        "Pelvazo_Timestamp"
      );
    }

    // Without any override condition, the timestamp passes through unchanged from the source.
    return new QColumn("Pelvazo_Timestamp") { Table = selectSource };
  }

  /// <summary>
  /// Builds a query over the source table with a single calculated column, using the same CTE and
  /// join steps as the full query with step number 0. It has no passthrough columns, and it passes
  /// a null data type, so the column carries no explicit cast.
  /// </summary>
  public IQuerySql GenerateQueryForDataTypeDetection(ITableId sourceTable, ITableIdGenerator pipelineTableIdGenerator, IPipelineTableSchema inputSchema, IHydratedCalculationSettings calculationColumn, IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider) {
    var parameterResolver = new ParameterResolver(
      pipelineParametersProvider.ParametersFor(pipeline)
    );

    var sourceTokenReplacer = SourceTableSqlTokenReplacer.ForTable(sourceTable);

    var fromTable = new QTable(sourceTable, InTableAlias);
    var select = new QSelect(fromTable);
    foreach (var with in WithExpressions(calculationColumn.AsCalculationTemplate(), pipelineTableIdGenerator, parameterResolver, 0)) {
      select.AddWithStatement(with.Item1, with.Item2);
    }
    var joinExpressions = Joins(calculationColumn.AsCalculationTemplate(), pipelineTableIdGenerator, parameterResolver, inputSchema, fromTable, sourceTokenReplacer, 0);
    foreach (var join in joinExpressions.Values.SelectMany(j => j.Joins)) {
      select.AddJoinStatement(join);
    }
    select.AddColumn(GenerateQColumnForDataTypeDetection(calculationColumn, fromTable, inputSchema, parameterResolver, pipelineTableIdGenerator, joinExpressions, sourceTokenReplacer));

    // A timestamp column is added only for a SQL-expression setting that has an override
    // condition, and only if the input has a warehouse modified time column. The THEN value is the
    // UTC time at build time, and unlike the main path the ELSE column is not qualified with the
    // source.
    calculationColumn.Switch(sqlExpression => {
      if (ModellerCoreSwitch.IncrementalOverrideConditions.Enabled && !string.IsNullOrEmpty(sqlExpression.IncrementalOverrideCondition)) {
        if (inputSchema.Columns.Any(c => c.IsWarehouseModifiedTimeColumn())) {
          var timestampColumn = new QCase([
              new QCaseWhenThenStatement(
                new QRawConstraint(sqlExpression.IncrementalOverrideCondition),
                QLiteral.Constant(DateTime.UtcNow)
              )
            ],
            new QColumn("Pelvazo_Timestamp")
          );
          select.AddColumn(new QExpressionColumn(timestampColumn, "Pelvazo_Timestamp"));
        }
      }
    }, _ => { }, _ => { });
    return select;
  }

  /// <summary>
  /// Yields alias and query pairs for WITH statements: one per CTE query index for each distinct
  /// template that declares CTE metadata. A template with two CTE queries at step 2 yields two
  /// entries, for indices 0 and 1. Templates without CteQuery yield nothing.
  /// </summary>
  private IEnumerable<(string, IQuerySql)> WithExpressions(IEnumerable<IHydratedCalculationTemplateSettings> calculations, ITableIdGenerator pipelineTableIdGenerator, ParameterResolver parameterResolver, int stepNumber) {
    foreach (var calculation in calculations.DistinctBy(c => c.TemplateId)) {
      var metadata = _calculationTemplates.GetMetadata(calculation.TemplateId);

      if (metadata.CteQuery.OrNull() is not { } cteMetadata) {
        // if the template does not provide a Cte Expression
        continue;
      }

      for (int i = 0; i < cteMetadata.Queries.Length; ++i) {
        yield return (WithExpressionQueryAlias(stepNumber, calculation.TemplateId, i), WithExpressionQuery(calculation, i, pipelineTableIdGenerator, parameterResolver));
      }
    }
  }

  /// <summary>
  /// Builds LEFT JOINs against the template CTEs. Calculations are grouped by JoinHash, the
  /// template id plus the database names of its include-in-join columns. The same template with the
  /// same join columns gets one set of joins, while different join columns produce a separate set.
  /// </summary>
  private Dictionary<string, CteJoins> Joins(IEnumerable<IHydratedCalculationTemplateSettings> calculations, ITableIdGenerator tableIdGenerator, IParameterResolver parameterResolver, IPipelineTableSchema inputSchema, ISelectSource fromTable, SourceTableSqlTokenReplacer sourceTokenReplacer, int stepNumber) {
    var joins = new Dictionary<string, CteJoins>();
    // These replacers carry no CTE identifiers. They serve the include-in-join expressions that
    // are plugged into the join constraints.
    var sqlTokenReplacers = ColumnSqlTokenReplacers(sourceTokenReplacer, parameterResolver).ToArray();
    foreach (var calculation in calculations) {
      var metadata = _calculationTemplates.GetMetadata(calculation.TemplateId);

      if (metadata.CteQuery.OrNull() is not { } cteMetadata) {
        // if the template does not provide a Cte Expression
        continue;
      }

      var includeInJoinSettings = IncludeInJoinSettings(calculation, metadata).ToArray();
      var hash = JoinHash(calculation.TemplateId, includeInJoinSettings, inputSchema);
      // On a repeated hash, the first calculation's joins are kept, and later calculations reach
      // them through GetCteJoins.
      if (joins.ContainsKey(hash)) continue;

      var joinExpressions = CreateExpressions(includeInJoinSettings, sqlTokenReplacers, tableIdGenerator, parameterResolver, inputSchema, fromTable);
      var qJoins = new List<QJoin>();
      var joinIdentifiers = new List<CteJoinIdentifier>();
      for (int index = 0; index < cteMetadata.Queries.Length; index++) {
        var cte = cteMetadata.Queries[index];
        // The identifier refers to the WITH alias for this template and index. Its join alias adds
        // a fresh short GUID, so two join sets on the same CTE (with different join columns) get
        // distinct aliases.
        var joinCalculationId = new QCteIdentifier(WithExpressionQueryAlias(stepNumber, calculation.TemplateId, index), $"{calculation.TemplateId}_CTE{index}-{Guid.NewGuid().FormatShort()}");
        var joinIdentifier = new CteJoinIdentifier(joinCalculationId, index);
        joinIdentifiers.Add(joinIdentifier);
        // These replacers hold only the current CTE's identifier, so the join template can refer
        // to the CTE being joined.
        var cteSqlTokenReplacers = ColumnSqlTokenReplacers(sourceTokenReplacer, parameterResolver, joinIdentifier).ToArray();

        // The ON clause comes from the template's join template for this CTE index, filled with
        // the include-in-join expressions.
        var joinTemplate = new CalculationTemplate(new CalculationTemplateId(cte.JoinTemplate), _calculationTemplates.GetJoinTemplate(calculation.TemplateId, index));
        var join = new QJoin(joinCalculationId, QJoinType.Left);
        join.AddConstraint(new QCalculationTemplateConstraints(joinTemplate, joinExpressions, cteSqlTokenReplacers));
        qJoins.Add(join);
      }
      var value = new CteJoins(qJoins, joinIdentifiers);
      joins[hash] = value;
    }

    return joins;
  }

  /// <summary>
  /// Picks the template's column settings flagged IncludeInJoin, in metadata order, and fetches
  /// their hydrated values from the calculation. This order shapes JoinHash, which is computed both
  /// in Joins and in GetCteJoins.
  /// </summary>
  private static IEnumerable<CalculationTemplateColumnSetting> IncludeInJoinSettings(IHydratedCalculationTemplateSettings calculation, CalculationTemplateMetadataModel metadata) {
    return metadata.Settings.OfType<IColumnCalculationTemplateSettingMetadata>()
      .Where(c => c.IncludeInJoin)
      .Select(s => calculation.GetSetting<CalculationTemplateColumnSetting>(s.Key));
  }

  private static string JoinHash(IHydratedCalculationTemplateSettings calculation, IPipelineTableSchema inputSchema, CalculationTemplateMetadataModel metadata) {
    var includeInJoinSettings = IncludeInJoinSettings(calculation, metadata);
    return JoinHash(calculation.TemplateId, includeInJoinSettings, inputSchema);
  }

  /// <summary>
  /// Template "T" with join columns CustomerId and Region gives "T using CustomerId, Region", and
  /// with no join columns "T using ". A setting whose column does not resolve against the input
  /// schema throws.
  /// </summary>
  private static string JoinHash(CalculationTemplateId calculationTemplateId, IEnumerable<CalculationTemplateColumnSetting> includeInJoinSettings, IPipelineTableSchema inputSchema) {
    var includedColumns = includeInJoinSettings.Select(s => ResolveColumn(s));
    return $"{calculationTemplateId} using {string.Join(", ", includedColumns.Select(c => c.Name.Database))}";

    IColumn ResolveColumn(CalculationTemplateColumnSetting setting) {
      return setting.Value.Select(v => v.Resolve(inputSchema)).OrThrow(new InvalidOperationException("Column must exist"));
    }
  }

  /// <summary>
  /// Join statements and their identifiers for one hash, both in CTE index order.
  /// </summary>
  private record CteJoins(IReadOnlyList<QJoin> Joins, IReadOnlyList<CteJoinIdentifier> JoinIdentifiers);

  private QExpressionColumn GenerateQColumn(IHydratedCalculationSettings calculation, ISelectSource fromTable, 
    IPipelineTableSchema inputSchema, IParameterResolver parameterResolver, ITableIdGenerator tableIdGenerator, 
    IReadOnlyDictionary<string, CteJoins> joins, SourceTableSqlTokenReplacer sourceTokenReplacer)
  {
    // Normal output path: the setting's final data type, if any, becomes an explicit cast.
    return GenerateQColumn(calculation, fromTable, inputSchema, parameterResolver, tableIdGenerator, calculation.FinalDataType?.ToSqlDataType(), joins, sourceTokenReplacer);
  }

  private QExpressionColumn GenerateQColumnForDataTypeDetection(IHydratedCalculationSettings calculation, QTable fromTable, IPipelineTableSchema inputSchema,
    IParameterResolver parameterResolver, ITableIdGenerator tableIdGenerator,
    IReadOnlyDictionary<string, CteJoins> joins, SourceTableSqlTokenReplacer sourceTokenReplacer) {
    return GenerateQColumn(calculation, fromTable, inputSchema, parameterResolver, tableIdGenerator, null, joins, sourceTokenReplacer);
  }

  private QExpressionColumn GenerateQColumn(IHydratedCalculationSettings calculation, ISelectSource fromTable,
    IPipelineTableSchema inputSchema, IParameterResolver parameterResolver, ITableIdGenerator tableIdGenerator,
    SqlDataType? dataType, IReadOnlyDictionary<string, CteJoins> joins, SourceTableSqlTokenReplacer sourceTokenReplacer
  ) {
    // Chooses the builder for each of the three setting kinds. Only template settings get CTE join
    // identifiers, found with the same hash that was used when the joins were built.
    return calculation.Match(
      sqlExpression => GenerateQColumn(sqlExpression, ColumnSqlTokenReplacers(sourceTokenReplacer, parameterResolver), tableIdGenerator, dataType),
      timeZoneConversion => GenerateQColumn(timeZoneConversion, inputSchema, parameterResolver, dataType, fromTable),
      template => GenerateQColumn(template,
        ColumnSqlTokenReplacers(sourceTokenReplacer, parameterResolver, GetCteJoinIdentifiers(template, inputSchema, joins))
          .ToArray(),
        tableIdGenerator, parameterResolver, dataType, inputSchema, fromTable)
    );
  }

  private static QExpressionColumn GenerateQColumn(IHydratedSqlExpressionCalculationSettings calculation, IEnumerable<ISqlTokenReplacer> tokenReplacers, ITableIdGenerator tableIdGenerator, SqlDataType? dataType) {
    var expression = new QCalculationExpression(
      calculation.Expression,
      new TokensProvider(
        calculation.Dependencies.ResolveValid().ToArray(),
        tableIdGenerator
      ),
      tokenReplacers
    );
    // The cast is explicit whenever a data type is given.
    return new QExpressionColumn(expression, calculation.Name.Database) { DataType = dataType, ExplicitCast = dataType != null };
  }

  private static QExpressionColumn GenerateQColumn(IHydratedTimeZoneConversionSettings calculation, IPipelineTableSchema inputSchema, IParameterResolver parameterResolver, SqlDataType? dataType, ISelectSource fromTable) {
    // The input column, the source zone and the target zone must all resolve, or building throws.
    var inputColumn = calculation.InputColumn.Maybe().Select(c => c.Resolve(inputSchema)).OrThrow(new InvalidOperationException("Column must exist"));
    var sourceTimeZoneId = calculation.ResolveSourceTimeZoneId(inputSchema, parameterResolver).OrThrow(new InvalidOperationException("Source timezone must exist"));
    var targetTimeZoneId = calculation.ResolveTargetTimeZoneId(parameterResolver).OrThrow(new InvalidOperationException("Target timezone must exist"));

    var expression = new QTimeZoneConversionExpression(
      new QColumn(inputColumn.Name.Database) { Table = fromTable },
      sourceTimeZoneId,
      targetTimeZoneId
    );
    // A date-time target type is attached without an explicit cast; any other given type is cast.
    return new QExpressionColumn(expression, calculation.Name.Database) { DataType = dataType, ExplicitCast = dataType != null && dataType is not SqlDateTimeDataType };
  }

  private QExpressionColumn GenerateQColumn(IHydratedCalculationTemplateSettings calculation, IReadOnlyList<ISqlTokenReplacer> tokenReplacers, ITableIdGenerator tableIdGenerator, IParameterResolver parameterResolver, SqlDataType? dataType, IPipelineTableSchema inputSchema, ISelectSource fromTable) {
    // The template's settings become keyed expressions. They are fed to the template text with the
    // same replacers, which include the CTE join aliases.
    var expression = new QCalculationTemplate(_calculationTemplates.GetTemplate(calculation.TemplateId), CreateExpressions(calculation.Settings, tokenReplacers, tableIdGenerator, parameterResolver, inputSchema, fromTable), tokenReplacers);
    return new QExpressionColumn(expression, calculation.Name.Database) { DataType = dataType, ExplicitCast = dataType != null };
  }

  /// <summary>
  /// Turns each setting into an expression keyed by its setting key. SQL expressions get token
  /// resolution, parameters become literals of their resolved value and type, columns are qualified
  /// with the source, enum values are emitted as raw text, and arrays become recursively built
  /// keyed groups. A duplicate key, a missing parameter or a missing column throws.
  /// </summary>
  private static KeyedTemplateExpressions CreateExpressions(IEnumerable<IHydratedCalculationTemplateSetting> setting, IEnumerable<ISqlTokenReplacer> tokenReplacers, ITableIdGenerator tableIdGenerator, IParameterResolver parameterResolver, IPipelineTableSchema inputSchema, ISelectSource fromTable) {
    var expressions = new KeyedTemplateExpressions();
    expressions.Init(setting
      .ToDictionary(
        s => s.Key,
        s => (OneOf<IExpression, KeyedTemplateExpressions[]>)
          s.Match<OneOf<IExpression, KeyedTemplateExpressions[]>>(
            expression => new QCalculationExpression(
              expression.Expression,
              new TokensProvider(
                expression.Tokens.ResolveValid().ToArray(),
                tableIdGenerator
              ),
              tokenReplacers
            ),
            parameter => new QParameter(parameter.Key, parameterResolver.Find(parameter.Key).Select(p => new QLiteral(p.DataType.ToSqlDataType(), p.Value)).OrThrow(new InvalidOperationException("Parameter must exist in query"))),
            column => {
              var column1 = column.Value.Select(v => v.Resolve(inputSchema)).Select(c => new QColumn(c.Name.Database) { Table = fromTable }).OrThrow(new InvalidOperationException("Column must exist"));
              return column1;
            },
            @enum => new QRaw(@enum.Value),
            array =>
              array.Groups
                .Select(group => CreateExpressions(group, tokenReplacers, tableIdGenerator, parameterResolver, inputSchema, fromTable)).ToArray()
          )
      )
    );
    return expressions;
  }

  /// <summary>
  /// Templates without CTE metadata get an empty list, so no CTE alias replacers are added for
  /// them.
  /// </summary>
  private IReadOnlyList<CteJoinIdentifier> GetCteJoinIdentifiers(IHydratedCalculationTemplateSettings calculation, IPipelineTableSchema inputSchema, IReadOnlyDictionary<string, CteJoins> joins) {
    return GetCteJoins(calculation, inputSchema, joins)?.JoinIdentifiers ?? [];
  }

  private CteJoins? GetCteJoins(IHydratedCalculationTemplateSettings calculation, IPipelineTableSchema inputSchema, IReadOnlyDictionary<string, CteJoins> joins) {
    var metadata = _calculationTemplates.GetMetadata(calculation.TemplateId);
    if (metadata.CteQuery.OrNull() == null) {
      return null;
    }

    string hash = JoinHash(calculation, inputSchema, metadata);

    // The indexer throws if Joins built no entry for this hash, for example when the calculation
    // was not among those passed to Joins.
    return joins[hash];
  }

  /// <summary>
  /// Replacers are yielded in this order: source-table token, source alias, one per CTE join
  /// identifier, then parameters.
  /// </summary>
  private IEnumerable<ISqlTokenReplacer> ColumnSqlTokenReplacers(
    SourceTableSqlTokenReplacer sourceTableSqlTokenReplacer, IParameterResolver parameterResolver,
    params IReadOnlyList<CteJoinIdentifier> joinIdentifiers
  ) {
    yield return sourceTableSqlTokenReplacer;
    yield return new SourceTableAliasSqlTokenReplacer(InTableAlias);
    foreach (var joinIdentifier in joinIdentifiers) {
      yield return new CteJoinAliasSqlTokenReplacer(joinIdentifier);
    }
    yield return new ParametersSqlTokenReplacer(parameterResolver, _parameterTokenReplacer, _parameterListValueProvider);
  }

  /// <summary>
  /// The alias includes the step number, so CTEs from different steps do not collide. Template "T"
  /// with CTE index 1 at step 3 gives "T_CTE1_S3_" followed by the fixed suffix.
  /// </summary>
  private static string WithExpressionQueryAlias(int stepNumber, CalculationTemplateId templateId, int cteIndex) {
    return $"{templateId}_CTE{cteIndex}_S{stepNumber}_-QdcrWdgRe0";
  }

  /// <summary>
  /// Takes the CTE query text for this template and index and resolves the tables it references
  /// through the pipeline id generator. Only parameter tokens are replaced, because the CTE text is
  /// given no source or join replacers.
  /// </summary>
  private QStatementQuery WithExpressionQuery(IHydratedCalculationTemplateSettings calculation, int cteIndex, ITableIdGenerator pipelineTableIdGenerator, IParameterResolver parameterResolver) {
    return new QStatementQuery(
      _calculationTemplates.GetCteQuery(calculation.TemplateId, cteIndex),
      new TokensProvider(calculation.CteQueryReferences.ResolveValid().ToArray(), pipelineTableIdGenerator),
      WithExpressionSqlTokenReplacers(parameterResolver)
    );
  }

  private IEnumerable<ISqlTokenReplacer> WithExpressionSqlTokenReplacers(IParameterResolver parameterResolver) {
    yield return new ParametersSqlTokenReplacer(parameterResolver, _parameterTokenReplacer, _parameterListValueProvider);
  }

  /// <summary>
  /// Emits its stored text verbatim, with no data type; it is used for enum setting values.
  /// </summary>
  private class QRaw(string expression) : IExpression {
    public SqlDataType? DataType => null;

    public string GenerateSql(IQuerySqlGenerator generator)
    {
      return expression;
    }
  }

  /// <summary>
  /// Emits the override condition text verbatim as a constraint.
  /// </summary>
  private class QRawConstraint(string constraint) : IConstraint
  {
    public string GenerateSql(IConstraintSqlGenerator generator) {
      return constraint;
    }
  }

  /// <summary>
  /// Wraps a TOP 1 select of one column from a table in parentheses, so it can be used as a scalar
  /// value in the timestamp CASE.
  /// </summary>
  private class QScalarSubquery : IExpression {
    private readonly QSelect _select;

    public QScalarSubquery(ITableId tableId, string columnName) {
      _select = new QSelect(new QTable(tableId), new QColumn(columnName)) {
        Top = 1
      };
    }

    public SqlDataType? DataType => null;

    public string GenerateSql(IQuerySqlGenerator generator) {
      return "(" + _select.GenerateSelectSourceSql(generator) + ")";
    }
  }
}
