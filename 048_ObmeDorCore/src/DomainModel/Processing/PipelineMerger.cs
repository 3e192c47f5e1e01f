/*
 * Builds the SQL that merges a target pipeline's newest warehouse table with the warehouse tables
 * of other pipelines, in one of two shapes per merge. GenerateQuery finds the merge aimed at the
 * given pipeline, and only when the merger's model is the solution folder's target model. A
 * union-all merge stacks one SELECT per source, lining up each additional source's columns with
 * the primary schema. A perfect-match merge groups each source by its match columns into an
 * aliased sub-select, then full-outer-joins these one after another on the match columns. Every
 * source row or group carries a Pelvazo_MergeSource literal naming the model or config it came
 * from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.SqlGraph.Expressions;
using System.Collections.Immutable;
using Microsoft.FSharp.Collections;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Processing;

internal class PipelineMerger : IPipelineMerger
{
	public PipelineMerger(IReadOnlyModel model)
	{
		_model = model;
	}
	
	/// <summary>
	/// Returns None when no merge targets the pipeline; otherwise the query reads the primary rows
	/// from lastCreatedTableId rather than from the pipeline's own warehouse table.
	/// </summary>
	public Maybe<IQuerySql> GenerateQuery(ITableId lastCreatedTableId, IPipeline pipeline, ValidatedSolutionFolder solutionFolder, ILogger logger)
	{
		return GetMergeTargetingPipeline(pipeline, solutionFolder.Merges, solutionFolder.TargetModel)
			.Select(merge => GenerateMergeQuery(lastCreatedTableId, pipeline, merge, logger));
	}

	private IQuerySql GenerateMergeQuery(ITableId lastCreatedTableId, IPipeline pipeline, ValidatedMerge merge, ILogger logger)
	{
		// IsUnionAll picks the stacking shape; any other merge is treated as a perfect match keyed
		// on its merge columns.
		return merge.IsUnionAll
			? UnionQuery(pipeline, lastCreatedTableId, merge, logger)
			: PerfectMatchQuery(pipeline, lastCreatedTableId, merge, logger);
	}

	private IQuerySql UnionQuery(IPipeline primaryPipeline, ITableId lastCreatedTableId, ValidatedMerge merge, ILogger logger)
	{
		// The primary source maps each map column to itself, because its names are the ones every
		// other source is lined up against.
		var mapColumns = merge.MapColumns.Select(mc => mc.Name.Database).ToReadOnlyList();
		var primaryPipelineSchema = primaryPipeline.Schema;
		var primaryPipelineTableInfo = new UnionAllTableInfo(
			new MergeTableSource(_model.DatabaseName, lastCreatedTableId),
			mapColumns.Select(mc => (mc, mc)).ToReadOnlyList(),
			new MergeSourceId(_model.Code),
			primaryPipelineSchema);
		
		// For each additional pipeline, FinalColumns becomes (Source, FinalAlias) pairs: the key's
		// name is the primary-side name and the value's name is the column in that pipeline's own
		// table.
		var remotePipelineTableInfo = merge.AdditionalPipelines.Select(
			p => new UnionAllTableInfo(
				new MergeTableSource(p.Config.DatabaseName, p.Pipeline.WarehouseTableId),
				p.FinalColumns.Select(c => (c.Key.Name.Database, c.Value.Name.Database)).ToReadOnlyList(),
				new MergeSourceId(p.Config.Code),
				p.Pipeline.Schema));
		
		var union = new QUnion(UnionType.UnionAll);

		// The primary SELECT comes first, so its column names and order define the union's result
		// columns; each additional SELECT emits exactly one column per primary schema column plus
		// the merge-source column, keeping column counts equal.
		var queries = UnionQueryForPrimaryPipeline(primaryPipelineTableInfo).ToEnumerable().Concat(
			remotePipelineTableInfo.Select(p => UnionQueryForAdditionalPipeline(primaryPipelineSchema, mapColumns, p, logger)));

		queries.ForEach(t => union.AddUnion(new QSelect(t)));
		return union;
	}

	private static QTable UnionQueryForPrimaryPipeline(UnionAllTableInfo primaryPipelineTableInfo)
	{
		// Selects every primary schema column by name plus the merge-source literal; unlike the
		// additional sources, no Database is set on this table.
		return new QTable(primaryPipelineTableInfo.MergeTable.WarehouseTable,
			primaryPipelineTableInfo.Schema.Columns
				.Select(c => new QColumn(c.Name.Database))
				.Concat(MergeSourceColumn(primaryPipelineTableInfo.MergeSourceId)));
	}
	
	private static QTable UnionQueryForAdditionalPipeline(
		IPipelineTableSchema primaryPipelineSchema,
		IReadOnlyList<DatabaseName> allMapColumns,
		UnionAllTableInfo additionalPipelineTableInfo,
		ILogger logger)
	{
		var additionalPipelineSchema = additionalPipelineTableInfo.Schema;
		// Iterates the primary schema rather than the additional one, so extra columns of the
		// additional table are left out and absent ones become NULL.
		return new QTable(additionalPipelineTableInfo.MergeTable.WarehouseTable,
			primaryPipelineSchema.Columns.Select(c => RemoteUnionAllColumn(
				c, additionalPipelineSchema, allMapColumns, additionalPipelineTableInfo.ColumnsToMap, logger))
				.Concat(MergeSourceColumn(additionalPipelineTableInfo.MergeSourceId))){Database = additionalPipelineTableInfo.MergeTable.Database};
	}
	
	private static QColumn RemoteUnionAllColumn(
		IColumn localColumn,
		IPipelineTableSchema remoteSchema,
		IReadOnlyList<DatabaseName> mappedColumns,
		IReadOnlyList<(DatabaseName Source, DatabaseName FinalAlias)> mapSourceToFinalAlias,
		ILogger logger)
	{
		var localColumnName = localColumn.Name.Database;
		// A mapped column is looked up under its paired name in the remote table, e.g. the pair
		// (Amount, Total) makes local Amount read remote Total; an unmapped column is looked up
		// under its own name, and a mapped column with no pair yields nothing.
		var finalAliasColumnName = mappedColumns.Contains(localColumnName)
			? mapSourceToFinalAlias.FirstOrNone(m => m.Source == localColumnName).Select(m => m.FinalAlias)
			: localColumnName;

		var remoteColumn = finalAliasColumnName.Select(remoteSchema.GetColumnByName);

		// Incompatible types are only logged here; the next statement is what drops them.
		remoteColumn.Where(rc => !rc.DataType.IsAssignableTo(localColumn.DataType)).Do(rc => logger.Debug(
			"Local column {LocalColumn} data type cannot hold data from the remote column {RemoteColumn}; columns will not be merged.",
			localColumn.Name.Display.Value, rc.Name.Display.Value));

		// A fitting remote column is cast to the local column's SQL type; a missing or non-fitting
		// one becomes NULL under the local name, so the union keeps its column position.
		return remoteColumn.Where(rc => rc.DataType.IsAssignableTo(localColumn.DataType))
			.Select(mc => new QColumn(mc.Name.Database)
			{
				DataType = localColumn.DataType.ToSqlDataType()
			})
			.Or(() => new QColumn(localColumnName)
			{
				Expression = QLiteral.Null
			});
	}

	private IQuerySql PerfectMatchQuery(IPipeline primaryPipeline, ITableId lastCreatedTableId, ValidatedMerge merge, ILogger logger)
	{
		var matchColumns = merge.MergeColumns.Select(mc => mc.Name.Database).ToReadOnlyList();
		var mapColumns = merge.MapColumns.Select(mc => mc.Name.Database).ToReadOnlyList();
		// Target pipeline column types, keyed by name, decide later which source columns may be
		// merged into an output column of that name.
		var finalDataTypes = merge.TargetPipeline.Schema.Columns.ToDictionary(c => c.Name.Database, c => c.DataType);

		var primaryPipelineTableInfo = new PerfectMatchTableInfo(
			new MergeTableSource(_model.Name.Database, lastCreatedTableId),
			matchColumns.Select(mc => (mc, mc)).ToReadOnlyList(),
			mapColumns.Select(mc => (mc, mc)).ToReadOnlyList(),
			new MergeSourceId(_model.Code),
			primaryPipeline.Schema);

		// Additional pipelines supply match and map pairs; in each pair the FinalAlias element is
		// the column in that pipeline's table and Source is the name it takes in the output.
		var remotePipelineTableInfo = merge.AdditionalPipelines.Select(
			p => new PerfectMatchTableInfo(
				new MergeTableSource(p.Config.DatabaseName, p.Pipeline.WarehouseTableId),
				p.MatchColumns.Select(c => (c.Key.Name.Database, c.Value.Name.Database)).ToReadOnlyList(),
				p.FinalColumns.Select(c => (c.Key.Name.Database, c.Value.Name.Database)).ToReadOnlyList(),
				new MergeSourceId(p.Config.Code),
				p.Pipeline.Schema));

		// The enumeration index becomes each sub-select's alias: the primary is Source0, the first
		// additional pipeline Source1, and so on; CreateCombinedView relies on the same numbering.
		var aggregatingQueries = primaryPipelineTableInfo.ToEnumerable().Concat(remotePipelineTableInfo)
			.Select((t, i) => BuildAggregatingViewQuery(matchColumns, mapColumns, finalDataTypes, t, i, logger))
			.ToList();

		// Joins use the primary match column names, which every sub-select carries as aliases.
		return CreateCombinedView(aggregatingQueries, matchColumns.Select(m => m.Value).ToReadOnlyList());
	}

	private static QSelect BuildAggregatingViewQuery(
		IReadOnlyList<DatabaseName> allMatchColumns,
		IReadOnlyList<DatabaseName> allMapColumns,
		IReadOnlyDictionary<DatabaseName, DataType> finalDataTypes,
		PerfectMatchTableInfo perfectMatchTableInfo,
		int sourceIndex,
		ILogger logger)
	{
		var mergeTable = perfectMatchTableInfo.MergeTable;
		var mergeSourceId = perfectMatchTableInfo.MergeSourceId;
		var pipelineSchema = perfectMatchTableInfo.Schema;

		// These sets hold this pipeline's own names for its match and map columns, so those
		// columns are not repeated among the pass-through columns.
		var matchSourceColumns = perfectMatchTableInfo.ColumnsToMatch.Select(m => m.FinalAlias).ToHashSet();
		var mapSourceColumns = perfectMatchTableInfo.ColumnsToMap.Select(m => m.FinalAlias).ToHashSet();

		// A column whose alias is absent from the target schema is always allowed; otherwise its
		// type must be assignable to the target column's type.
		bool DataTypeCanFitFinalColumn(DatabaseName finalAlias, DataType dataType) => finalDataTypes
			.GetMaybe(finalAlias)
			.Select(dt => dataType.IsAssignableTo(dt))
			.Or(true);

		// Pass-through columns must not reuse any match or map name of the merge, otherwise they
		// would share an output name with a match or map column.
		var occupiedFinalAliases = allMatchColumns.Concat(allMapColumns).ToHashSet();
		// A pair whose column is absent from this pipeline's schema produces no entry, since the
		// Maybe lookup yields zero or one items.
		var matchColumns = perfectMatchTableInfo.ColumnsToMatch
			.SelectMany(matchToFinalAlias => pipelineSchema.GetColumnByName(matchToFinalAlias.FinalAlias).ToEnumerable(),
				(matchToFinalAlias, schemaColumn) => (Column: schemaColumn, FinalAlias: matchToFinalAlias.Source));
		var mapColumns = perfectMatchTableInfo.ColumnsToMap
			.SelectMany(mapToFinalAlias => pipelineSchema.GetColumnByName(mapToFinalAlias.FinalAlias).ToEnumerable(),
				(mapToFinalAlias, schemaColumn) => (Column: schemaColumn, FinalAlias: mapToFinalAlias.Source));
		var otherColumns = pipelineSchema.Columns
			.Where(c => !matchSourceColumns.Contains(c.Name.Database)
				&& !mapSourceColumns.Contains(c.Name.Database)
				&& !occupiedFinalAliases.Contains(c.Name.Database))
			.Select(c => (Column: c, FinalAlias: c.Name.Database));
		// Map and pass-through columns are the aggregated ones; match columns are not checked
		// against target types.
		var sourceColumns = mapColumns.Concat(otherColumns).ToList();
		sourceColumns.Where(c => !DataTypeCanFitFinalColumn(c.FinalAlias, c.Column.DataType)).ForEach(c => logger.Debug(
			"Local column {LocalColumn} data type cannot hold data from the remote column {RemoteColumn}; columns will not be merged.",
			c.FinalAlias.Value, c.Column.Name.Display.Value));

		// Columns failing the type check are dropped from this sub-select only; other sources can
		// still fill that output column.
		var sourceColumnsThatCanBeMerged = sourceColumns.Where(c => DataTypeCanFitFinalColumn(c.FinalAlias, c.Column.DataType));
		// Column order is match columns, then aggregated columns, then the merge-source literal,
		// which is constant within each group.
		var query = new QSelect(new QTable(mergeTable.WarehouseTable,
			 new QColumn[] {}
				.Concat(matchColumns.Select(c => AggregatingViewMatchQueryColumn(c.Column, c.FinalAlias)))
				.Concat(sourceColumnsThatCanBeMerged.Select(c => AggregatingViewMapQueryColumn(c.Column, c.FinalAlias)))
				.Concat(MergeSourceColumn(mergeSourceId)))
		{
			Database = mergeTable.Database
		});
		// Grouping uses the pipeline's own match column names, giving one row per match key per
		// source.
		perfectMatchTableInfo.ColumnsToMatch.Select(m => new QColumn(m.FinalAlias)).ForEach(query.AddGroupBy);
		query.ExplicitAlias = $"Source{sourceIndex}";
		return query;
	}
	
	private static QColumn AggregatingViewMatchQueryColumn(IColumn column, DatabaseName finalAlias)
	{
		return new QColumn(column.Name.Database)
		{
			Expression = null,
			Alias = finalAlias
		};
	}
	
	private static QColumn AggregatingViewMapQueryColumn(IColumn column, DatabaseName finalAlias)
	{
		return new QColumn(column.Name.Database)
		{
			Expression = new QAggregateExpression(
				new QColumn(column.Name.Database),
				AggregationFunctionForColumn(column)),
			Alias = finalAlias
		};
	}

	/// <summary>
	/// Pelvazo_Timestamp keeps the largest value in a group and every other column,
	/// Pelvazo_CreatedTime included, the smallest; e.g. values 3 and 8 give 8 for the timestamp and
	/// 3 for the created time.
	/// </summary>
	private static AggregationFunction AggregationFunctionForColumn(IColumn column)
	{
		return (string)column.Name.Database switch
		{
			"Pelvazo_Timestamp" => AggregationFunction.Max,
			"Pelvazo_CreatedTime" => AggregationFunction.Min,
			_ => AggregationFunction.Min
		};
	}

	private static QSelect CreateCombinedView(IEnumerable<QSelect> aggregatingViews, IReadOnlyList<string> matchColumns)
	{
		// Left fold seeded with (Source0, first view, 0): each step joins the result so far as
		// outer to the next view as inner and names it Joined plus the counter. With three views,
		// Source0 and Source1 give Joined0, then Joined0 and Source2 give Joined1, which is
		// returned. A single view comes back unchanged, and the primary always makes the sequence
		// non-empty.
		return SeqModule.Indexed(aggregatingViews).Select(t => ($"Source{t.Item1}", t.Item2, t.Item1))
			.Aggregate((result, view) =>
			{
				var combined = CombineSelects(result.Item2, result.Item1, view.Item2, view.Item1, matchColumns);
				var name = $"Joined{result.Item3}";
				combined.ExplicitAlias = name;
				return (name, combined, result.Item3 + 1);
			}).Item2;
	}

	private static QSelect CombineSelects(
		ISelectSource outerSelect,
		string outerAlias,
		ISelectSource innerSelect,
		string innerAlias,
		IEnumerable<string> matchColumns)
	{
		// A full outer join keeps match keys found on only one side; each match column is compared
		// for equality.
		var join = new QJoin(innerSelect, QJoinType.FullOuterJoin);
		matchColumns.ForEach(mc => join.AddConstraint(new QTwoExpressionConstraint(
			new QColumn(mc) { Table = outerSelect },
			ConstraintOperator.Equals,
			new QColumn(mc) { Table = innerSelect })));

		var qs = new QSelect(outerSelect);
		qs.AddJoinStatement(join);
		// Columns on both sides merge into one expression; one-sided columns are qualified with
		// their side's alias through a QSelect that carries only that alias.
		FindMatchingColumns(outerSelect.Columns.ToList(), innerSelect.Columns.ToList(),
			(outer, inner) => qs.AddColumn(new QColumn(outer.ColumnName)
			{
				Expression = ExpressionForColumn(outerAlias, innerAlias, outer, inner),
			}),
			outer => qs.AddColumn(new QColumn(outer.ColumnName){Table = new QSelect { ExplicitAlias = outerAlias }}),
			inner => qs.AddColumn(new QColumn(inner.ColumnName){Table = new QSelect { ExplicitAlias = innerAlias }}));

		return qs;
	}

	/// <summary>
	/// Compares columns by ColumnName only, treating null names as equal and hashing them to zero.
	/// </summary>
	private class ColumnNameComp : IEqualityComparer<QColumn>
	{
		public bool Equals(QColumn? x, QColumn? y) => x?.ColumnName == y?.ColumnName;
		public int GetHashCode(QColumn obj) => obj?.ColumnName?.GetHashCode() ?? 0;
	}
	
	private static void FindMatchingColumns(IReadOnlyList<QColumn> leftColumns, IReadOnlyList<QColumn> rightColumns,
		Action<QColumn, QColumn> both,
		Action<QColumn> left, Action<QColumn> right)
	{
		var comparer = new ColumnNameComp();
		// Matches come first, then left-only, then right-only columns, which fixes the combined
		// view's column order; a name repeated on one side yields one pair per combination, while
		// Except returns each one-sided name once.
		var matches = leftColumns.Join(rightColumns, l => l.ColumnName, r => r.ColumnName, (l, r) => (l, r)).ToList();

		var leftOnly = leftColumns.Except(rightColumns, comparer).ToList();
		var rightOnly = rightColumns.Except(leftColumns, comparer).ToList();

		matches.ForEach(lr => both(lr.l, lr.r));
		leftOnly.ForEach(left);
		rightOnly.ForEach(right);
	}

	private static IExpression ExpressionForColumn(string outerAlias, string innerAlias, QColumn outer, QColumn inner)
	{
		// Match columns and Pelvazo_MergeSource also exist on both sides and fall to the
		// data-column case; created time keeps the earlier and timestamp the later value, matching
		// the per-source MIN and MAX.
		return outer.ColumnName switch
		{
			"Pelvazo_CreatedTime" => ExpressionForCreatedTimeColumn(outerAlias, innerAlias, outer, inner),
			"Pelvazo_Timestamp" => ExpressionForTimestampColumn(outerAlias, innerAlias, outer, inner),
			_ => ExpressionForDataColumn(outerAlias, innerAlias, outer, inner),
		};
	}

	private static IExpression ExpressionForCreatedTimeColumn(string outerAlias, string innerAlias, QColumn outer, QColumn inner)
	{
		var outerCol = new QColumn(outer.ColumnName) { Table = new QSelect { ExplicitAlias = outerAlias } };
		var innerCol = new QColumn(inner.ColumnName) { Table = new QSelect { ExplicitAlias = innerAlias } };
		// The inner value is used when outer is NULL or outer is greater than inner, and outer
		// otherwise. For example, outer 9 and inner 4 give 4, and outer NULL and inner 7 give 7.
		return new QCase(
			new List<QCaseWhenThenStatement>
			{
				new(new QNullConstraint(outerCol, NullConstraintOperator.IsNull), innerCol),
				new(new QTwoExpressionConstraint(outerCol, ConstraintOperator.GreaterThan, innerCol), innerCol),
			},
			outerCol);
	}

	private static IExpression ExpressionForTimestampColumn(string outerAlias, string innerAlias, QColumn outer, QColumn inner)
	{
		var outerCol = new QColumn(outer.ColumnName) { Table = new QSelect { ExplicitAlias = outerAlias } };
		var innerCol = new QColumn(inner.ColumnName) { Table = new QSelect { ExplicitAlias = innerAlias } };
		// The inner value is used when outer is NULL or outer is less than inner, and outer
		// otherwise. For example, outer 5 and inner 7 give 7, and outer 9 and inner 4 give 9.
		return new QCase(
			new List<QCaseWhenThenStatement>
			{
				new(new QNullConstraint(outerCol, NullConstraintOperator.IsNull), innerCol),
				new(new QTwoExpressionConstraint(outerCol, ConstraintOperator.LessThan, innerCol), innerCol),
			},
			outerCol);
	}
	
	/// <summary>
	/// Also used for match columns, so a key present only on the inner side of the full outer join
	/// is still filled.
	/// </summary>
	private static QCoalesce ExpressionForDataColumn(string outerAlias, string innerAlias, QColumn outer, QColumn inner)
	{
		return new QCoalesce(outer, inner, outerAlias, innerAlias);
	}
	
	private static QColumn MergeSourceColumn(MergeSourceId mergeSourceId)
	{
		return new QColumn("Pelvazo_MergeSource")
		{
			Expression = MergeSourceColumnExpression(mergeSourceId)
		};
	}
	
	private static QLiteral MergeSourceColumnExpression(MergeSourceId mergeSource)
	{
		// The literal's length is the code's length, e.g. code ABC gives a constant of length 3.
		var source = (string)mergeSource.Value;
		return QLiteral.Constant(source, source.Length);
	}

	private Maybe<ValidatedMerge> GetMergeTargetingPipeline(IPipeline pipeline, IReadOnlyCollection<ValidatedMerge> solutionFolderMerges, IReadOnlyModel solutionFolderTargetModel)
	{
		// None unless this merger's model is the solution folder's target model; otherwise the
		// first merge whose target pipeline equals the given one.
		return _model.Id.Equals(solutionFolderTargetModel.Id)
			? solutionFolderMerges.Where(x => x.TargetPipeline.Equals(pipeline)).FirstOrNone()
			: Maybe.None<ValidatedMerge>();
	}

	/// <summary>
	/// The model being merged into; supplies the primary table's database name and the primary
	/// merge-source code.
	/// </summary>
	private IReadOnlyModel _model;

	/// <summary>
	/// One union-all source: where its table lives, its (Source, FinalAlias) map pairs, its
	/// merge-source code and its schema.
	/// </summary>
	private class UnionAllTableInfo
	{
		public UnionAllTableInfo(MergeTableSource source, IReadOnlyList<(DatabaseName Source, DatabaseName FinalAlias)> columnsToMap, MergeSourceId sourceId, IPipelineTableSchema schema)
		{
			MergeTable = source;
			ColumnsToMap = columnsToMap;
			MergeSourceId = sourceId;
			Schema = schema;
		}
		public MergeTableSource MergeTable { get; }
		public IReadOnlyList<(DatabaseName Source, DatabaseName FinalAlias)> ColumnsToMap { get; }
		public MergeSourceId MergeSourceId { get; }
		public IPipelineTableSchema Schema { get; }
	}
	
	/// <summary>
	/// Same as the union-all info plus the match pairs used for grouping and joining.
	/// </summary>
	private class PerfectMatchTableInfo
	{
		public PerfectMatchTableInfo(MergeTableSource source, IReadOnlyList<(DatabaseName Source, DatabaseName FinalAlias)> columnsToMatch, IReadOnlyList<(DatabaseName Source, DatabaseName FinalAlias)> columnsToMap, MergeSourceId sourceId, IPipelineTableSchema schema)
		{
			MergeTable = source;
			ColumnsToMatch = columnsToMatch;
			ColumnsToMap = columnsToMap;
			MergeSourceId = sourceId;
			Schema = schema;
		}
		public MergeTableSource MergeTable { get; }
		public IReadOnlyList<(DatabaseName Source, DatabaseName FinalAlias)> ColumnsToMatch { get; }
		public IReadOnlyList<(DatabaseName Source, DatabaseName FinalAlias)> ColumnsToMap { get; }
		public MergeSourceId MergeSourceId { get; }
		public IPipelineTableSchema Schema { get; }
	}
	
	/// <summary>
	/// Code written into Pelvazo_MergeSource for rows from one source.
	/// </summary>
	private class MergeSourceId : TypedString
	{
		public MergeSourceId(string value) : base(value) {}
	}
	
	/// <summary>
	/// A warehouse table and the database name it is read from.
	/// </summary>
	private class MergeTableSource
	{
		public MergeTableSource(string database, ITableId warehouseTable)
		{
			Database = database;
			WarehouseTable = warehouseTable;
		}
		public string Database { get; }
		public ITableId WarehouseTable { get; }
	}
}
