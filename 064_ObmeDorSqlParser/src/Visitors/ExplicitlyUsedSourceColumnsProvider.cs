/*
 * Collects the columns of one chosen table that a parsed SQL query names explicitly, walking
 * unions, selects and every kind of select source recursively. For each SELECT it works out the
 * aliases under which that table is visible, combines them with aliases inherited from enclosing
 * scopes, and resolves the columns available from the FROM clause. Select targets, WHERE, GROUP BY
 * and ORDER BY expressions, join conditions and pivot columns are then handed to helper providers
 * that turn column references into ExplicitlyUsedColumn results. Nested scopes get a new instance
 * of this class whose external aliases carry the outer names. Results are concatenated in walk
 * order and are not deduplicated.
 */
namespace ObmeDor.SqlParser.Visitors;

using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes;
using Pelvazo.Text;

/// <summary>
/// Immutable after construction, so one instance can be reused, and nested scopes are handled by
/// building further instances rather than by changing state.
/// </summary>
public class ExplicitlyUsedSourceColumnsProvider
{
    /// <summary>
    /// Name of the tracked table; it is compared with resolved source table names ignoring case.
    /// </summary>
    private readonly string _fromTable;
    private readonly ITableNameProvider _tableNameProvider;
    private readonly ITableColumnsProvider _tableColumnsProvider;
    /// <summary>
    /// Aliases from enclosing scopes under which the tracked table is still visible, so that
    /// correlated references inside nested sources and expressions can resolve.
    /// </summary>
    private readonly IReadOnlyList<string> _externalAliases;

    public ExplicitlyUsedSourceColumnsProvider(
        string fromTable,
        ITableNameProvider tableNameProvider,
        ITableColumnsProvider tableColumnsProvider,
        IReadOnlyList<string> externalAliases)
    {
        _fromTable = fromTable;
        _tableNameProvider = tableNameProvider;
        _tableColumnsProvider = tableColumnsProvider;
        _externalAliases = externalAliases;
    }

    /// <summary>
    /// Top-level form: with no enclosing scope there are no inherited aliases.
    /// </summary>
    public ExplicitlyUsedSourceColumnsProvider(
        string fromTable,
        ITableNameProvider tableNameProvider,
        ITableColumnsProvider tableColumnsProvider)
        : this(fromTable, tableNameProvider, tableColumnsProvider, Array.Empty<string>())
    {
    }

    /// <summary>
    /// Entry point; a union is split into its two sides and each side is handled as a separate
    /// SELECT.
    /// </summary>
    public IReadOnlyList<ExplicitlyUsedColumn> GetExplicitlyUsedColumns(IQueryNode queryNode)
        => queryNode.Match(
            union => this.ExplicitlyUsedColumns(union),
            select => this.ExplicitlyUsedColumns(select));

    /// <summary>
    /// Table and function sources return nothing here, because column references are only counted
    /// from targets and expressions, not from the mere presence of a table.
    /// </summary>
    private IReadOnlyList<ExplicitlyUsedColumn> GetExplicitlyUsedColumns(ISelectSourceNode selectSourceNode)
        => selectSourceNode.Match(
            listSelectSource => this.ExplicitlyUsedColumns(listSelectSource),
            tableSelectSource => Array.Empty<ExplicitlyUsedColumn>(),
            functionSelectSource => Array.Empty<ExplicitlyUsedColumn>(),
            joinSelectSource => this.ExplicitlyUsedColumns(joinSelectSource),
            applySelectSource => this.ExplicitlyUsedColumns(applySelectSource),
            pivotSelectSource => this.ExplicitlyUsedColumns(pivotSelectSource),
            subquerySelectSource => this.ExplicitlyUsedColumns(subquerySelectSource),
            empty => Array.Empty<ExplicitlyUsedColumn>());

    /// <summary>
    /// Left-side columns come before right-side columns, and a column used on both sides appears
    /// twice.
    /// </summary>
    private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(UnionNode unionNode)
        => this.GetExplicitlyUsedColumns(unionNode.Left)
            .Concat(this.GetExplicitlyUsedColumns(unionNode.Right))
            .ToList();

    /// <summary>
    /// Output order is targets, then columns used inside the FROM source, then WHERE, GROUP BY and
    /// ORDER BY.
    /// </summary>
    private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(SelectNode selectNode)
    {
        // Local aliases come first, then inherited ones, so a reference to an outer alias inside
        // this SELECT still counts toward the tracked table.
        var effectiveSourceAliases = GetEffectiveSourceAliases(selectNode.Source)
            .Concat(_externalAliases)
            .ToList();
        // Columns exposed by the FROM clause, which the column-name provider uses to match
        // unqualified names.
        var fromColumns = GetFromColumns(selectNode.Source);
        var columnNameNodeExplicitlyUsedColumnProvider = new ColumnNameNodeExplicitlyUsedColumnProvider(
            _fromTable,
            effectiveSourceAliases,
            _tableNameProvider,
            fromColumns);
        // A child instance that inherits this SELECT's aliases, for queries nested inside
        // expressions such as subqueries in WHERE.
        var expressionExplicitlyUsedSourceColumnsProvider = new ExplicitlyUsedSourceColumnsProvider(
            _fromTable,
            _tableNameProvider,
            _tableColumnsProvider,
            effectiveSourceAliases);
        var iExpressionExplicitlyUsedColumnsProvider = new ExplicitlyUsedIExpressionColumnsProvider(
            columnNameNodeExplicitlyUsedColumnProvider,
            expressionExplicitlyUsedSourceColumnsProvider);

        // Each target gets its own expression provider built from the two shared providers; the
        // SELECT's own source is still walked by this instance, with its own external aliases.
        return selectNode.Targets.SelectMany(c => GetExplicitlyUsedColumns(
                c,
                columnNameNodeExplicitlyUsedColumnProvider,
                expressionExplicitlyUsedSourceColumnsProvider))
            .Concat(this.GetExplicitlyUsedColumns(selectNode.Source))
            .Concat(iExpressionExplicitlyUsedColumnsProvider.GetExplicitlyUsedColumns(selectNode.WhereExpression))
            .Concat(iExpressionExplicitlyUsedColumnsProvider.GetExplicitlyUsedColumns(selectNode.GroupExpression))
            .Concat(iExpressionExplicitlyUsedColumnsProvider.GetExplicitlyUsedColumns(selectNode.OrderExpression))
            .ToList();
    }

    /// <summary>
    /// A fresh SelectSourceColumnsProvider is built on every call, so column lookup keeps no state
    /// between sources.
    /// </summary>
    private IReadOnlyList<IQueryColumn> GetFromColumns(ISelectSourceNode selectSourceNode)
        => new SelectSourceColumnsProvider(_tableNameProvider, _tableColumnsProvider)
            .GetSelectColumns(selectSourceNode)
            .Columns
            .ToList();

    /// <summary>
    /// A comma-separated FROM list is walked item by item, in order.
    /// </summary>
    private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(ListSelectSourceNode listSelectSourceNode)
        => listSelectSourceNode.SelectSources.SelectMany(t => this.GetExplicitlyUsedColumns(t)).ToList();

    /// <summary>
    /// A join condition can name columns from either side, so the columns of both sides are
    /// combined before the condition is resolved.
    /// </summary>
    private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(JoinSelectSourceNode joinSelectSourceNode)
    {
        var fromColumns = GetFromColumns(joinSelectSourceNode.Left).Concat(GetFromColumns(joinSelectSourceNode.Right)).ToList();
        var iExpressionExplicitlyUsedColumnsProvider = this.CreateExplicitlyUsedIExpressionColumnsProvider(
            joinSelectSourceNode,
            fromColumns);
        return this.GetExplicitlyUsedColumns(joinSelectSourceNode.Left)
            .Concat(this.GetExplicitlyUsedColumns(joinSelectSourceNode.Right))
            .Concat(iExpressionExplicitlyUsedColumnsProvider.GetExplicitlyUsedColumns(joinSelectSourceNode.Condition))
            .ToList();
    }

    /// <summary>
    /// Aliases come only from the given source node, without the external aliases, and the current
    /// instance handles nested queries inside the expression.
    /// </summary>
    private ExplicitlyUsedIExpressionColumnsProvider CreateExplicitlyUsedIExpressionColumnsProvider(
        ISelectSourceNode selectSourceNode,
        IReadOnlyList<IQueryColumn> fromColumns)
    {
        var effectiveSourceAliases = GetEffectiveSourceAliases(selectSourceNode);
        return new(
            new ColumnNameNodeExplicitlyUsedColumnProvider(
                _fromTable,
                effectiveSourceAliases,
                _tableNameProvider,
                fromColumns),
            this);
    }

    /// <summary>
    /// The right side of an APPLY may refer to the left side, so the right side is walked by a new
    /// instance whose external aliases include the left side's aliases.
    /// </summary>
    private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(ApplySelectSourceNode applySelectSourceNode)
    {
        var explicitlyUsedColumns = this.GetExplicitlyUsedColumns(applySelectSourceNode.Left);
        // Example: if the left side is the tracked table aliased "o", the right side can resolve
        // "o.Id" as a tracked column.
        var effectiveSourceAliases = GetEffectiveSourceAliases(applySelectSourceNode.Left);
        var selectSourceExplicitlyUsedSourceColumnsProvider = new ExplicitlyUsedSourceColumnsProvider(
            _fromTable,
            _tableNameProvider,
            _tableColumnsProvider,
            _externalAliases.Concat(effectiveSourceAliases).ToList());
        return explicitlyUsedColumns
            .Concat(selectSourceExplicitlyUsedSourceColumnsProvider.GetExplicitlyUsedColumns(applySelectSourceNode.Right))
            .ToList();
    }

    /// <summary>
    /// Both the aggregated and pivoted columns are resolved against the columns and aliases of the
    /// pivot's input source.
    /// </summary>
    private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(PivotSelectSourceNode pivotSelectSourceNode)
    {
        var fromColumns = GetFromColumns(pivotSelectSourceNode.Source);
        var iExpressionExplicitlyUsedColumnsProvider = this.CreateExplicitlyUsedIExpressionColumnsProvider(
            pivotSelectSourceNode,
            fromColumns);

        return
            this.GetExplicitlyUsedColumns(pivotSelectSourceNode.Source)
            .Concat(iExpressionExplicitlyUsedColumnsProvider.GetExplicitlyUsedColumns(pivotSelectSourceNode.AggregatedColumn))
            .Concat(iExpressionExplicitlyUsedColumnsProvider.GetExplicitlyUsedColumns(pivotSelectSourceNode.PivotedColumn))
            .ToList();
    }

    /// <summary>
    /// A derived table is treated as a full query, and its inner columns are collected with this
    /// instance's external aliases.
    /// </summary>
    private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(SubQuerySelectSourceNode subQuerySelectSourceNode)
        => this.GetExplicitlyUsedColumns(subQuerySelectSourceNode.InnerQuery);

    /// <summary>
    /// The list holds the names by which the tracked table can be referenced at this level;
    /// function and empty sources never provide one.
    /// </summary>
    private IReadOnlyList<string> GetEffectiveSourceAliases(ISelectSourceNode selectSourceNode)
        => selectSourceNode.Match(
            listSelectSource => EffectiveSourceAliases(listSelectSource),
            tableSelectSource => EffectiveSourceAliases(tableSelectSource),
            functionSelectSource => Array.Empty<string>(),
            joinSelectSource => EffectiveSourceAliases(joinSelectSource),
            applySelectSource => EffectiveSourceAliases(applySelectSource),
            pivotSelectSource => EffectiveSourceAliases(pivotSelectSource),
            subquerySelectSource => EffectiveSourceAliases(subquerySelectSource),
            empty => Array.Empty<string>());

    private IReadOnlyList<string> GetEffectiveSourceAliases(IQueryNode queryNode)
        => queryNode.Match(
            union => EffectiveSourceAliases(union),
            select => EffectiveSourceAliases(select));

    private IReadOnlyList<string> EffectiveSourceAliases(ListSelectSourceNode listSelectSourceNode)
        => listSelectSourceNode.SelectSources.SelectMany(c => GetEffectiveSourceAliases(c)).ToList();

    /// <summary>
    /// Only a source that resolves to the tracked table adds an alias; any other table adds
    /// nothing.
    /// </summary>
    private IReadOnlyList<string> EffectiveSourceAliases(TableSelectSourceNode tableSelectSourceNode)
    {
        if (_tableNameProvider.GetTableName(tableSelectSourceNode.Table).EqualsIgnoreCase(_fromTable))
        {
            // Without an alias the table name itself is the qualifier, for example FROM T gives
            // ["T"] when the tracked table is "T", while FROM T AS x gives ["x"].
            return (tableSelectSourceNode.Alias ?? _fromTable).ToEnumerable();
        }

        return Array.Empty<string>();
    }
    private IReadOnlyList<string> EffectiveSourceAliases(JoinSelectSourceNode joinSelectSourceNode)
        => GetEffectiveSourceAliases(joinSelectSourceNode.Left)
            .Concat(GetEffectiveSourceAliases(joinSelectSourceNode.Right))
            .ToList();

    private IReadOnlyList<string> EffectiveSourceAliases(ApplySelectSourceNode applySelectSourceNode)
        => GetEffectiveSourceAliases(applySelectSourceNode.Left)
            .Concat(GetEffectiveSourceAliases(applySelectSourceNode.Right))
            .ToList();

    private IReadOnlyList<string> EffectiveSourceAliases(PivotSelectSourceNode pivotSelectSourceNode)
        => GetEffectiveSourceAliases(pivotSelectSourceNode.Source);

    /// <summary>
    /// A subquery exposes its own alias only if the tracked table is visible somewhere inside it;
    /// for example (SELECT ... FROM T) AS s gives ["s"], but an inner query over other tables gives
    /// nothing.
    /// </summary>
    private IReadOnlyList<string> EffectiveSourceAliases(SubQuerySelectSourceNode subQuerySelectSourceNode)
        => GetEffectiveSourceAliases(subQuerySelectSourceNode.InnerQuery).Any()
            ? new[] { subQuerySelectSourceNode.Alias }
            : Array.Empty<string>();

    private IReadOnlyList<string> EffectiveSourceAliases(UnionNode unionNode)
        => GetEffectiveSourceAliases(unionNode.Left)
            .Concat(GetEffectiveSourceAliases(unionNode.Right))
            .ToList();

    private IReadOnlyList<string> EffectiveSourceAliases(SelectNode selectNode)
        => GetEffectiveSourceAliases(selectNode.Source);

    /// <summary>
    /// Star targets (SELECT * and table.*) return no columns, so only columns named one by one are
    /// counted.
    /// </summary>
    private static IReadOnlyList<ExplicitlyUsedColumn> GetExplicitlyUsedColumns(
        ISelectTargetNode selectTargetNode,
        ColumnNameNodeExplicitlyUsedColumnProvider columnNameNodeExplicitlyUsedColumnProvider,
        ExplicitlyUsedSourceColumnsProvider expressionExplicitlyUsedSourceColumnsProvider)
        => selectTargetNode.Match(
            expressionSelect => ExplicitlyUsedColumns(
                expressionSelect,
                new ExplicitlyUsedIExpressionColumnsProvider(
                    columnNameNodeExplicitlyUsedColumnProvider,
                    expressionExplicitlyUsedSourceColumnsProvider)),
            columnSelect => ExplicitlyUsedColumns(
                columnSelect,
                columnNameNodeExplicitlyUsedColumnProvider),
            allSelect => Array.Empty<ExplicitlyUsedColumn>(),
            tableSelect => Array.Empty<ExplicitlyUsedColumn>());

    private static IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(
        ExpressionSelectTargetNode expressionSelectTargetNode,
        ExplicitlyUsedIExpressionColumnsProvider explicitlyUsedIExpressionColumnsProvider)
        => explicitlyUsedIExpressionColumnsProvider.GetExplicitlyUsedColumns(expressionSelectTargetNode.Expression);

    /// <summary>
    /// A plain column target is resolved by the column-name provider on its own, and its result
    /// becomes a list holding at most that one column.
    /// </summary>
    private static IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(
        ColumnSelectTargetNode columnSelectTargetNode,
        ColumnNameNodeExplicitlyUsedColumnProvider columnNameNodeExplicitlyUsedColumnProvider)
        => columnNameNodeExplicitlyUsedColumnProvider
            .GetExplicitlyUsedColumn(columnSelectTargetNode.ColumnName)
            .ToEnumerableOrEmpty();
}
