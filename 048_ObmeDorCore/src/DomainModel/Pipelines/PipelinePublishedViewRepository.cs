/*
 * Reads and writes the warehouse table that records which pipeline published which database view.
 * Every query and statement is built as a SqlGraph object against the table id in
 * PipelinePublishedViewRepositorySchema and run through the injected IWarehouseCommandExecutor.
 * Reads turn result rows into DatabaseView values. A store inserts one row per call, and a clear
 * truncates the whole table. RetrievePublishedViewsInDependencyOrder also fetches view
 * dependencies from the executor and orders the stored views with TreeWalker over a keyed
 * collection of dependency nodes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines;

public class PipelinePublishedViewRepository : IPipelinePublishedViewRepository {
	private readonly IWarehouseCommandExecutor _executor;

	/// <summary>
	/// These names repeat the column constants in PipelinePublishedViewRepositorySchema and must
	/// stay identical to them, or inserts and reads will target columns that do not exist.
	/// </summary>
	private const string SchemaNameColumn = "SchemaName";
	private const string ViewNameColumn = "ViewName";
	private const string PipelineIdColumn = "PipelineId";

	/// <summary>
	/// Both data types are read from the schema class, so the literals built here use the same
	/// types as the table's declared columns.
	/// </summary>
	private static readonly SqlDataType PipelineIdDataType = PipelinePublishedViewRepositorySchema.PipelineIdDataType;

	private static readonly SqlDataType PropertyValueDataType = PipelinePublishedViewRepositorySchema.PropertyValueDataType;

	public PipelinePublishedViewRepository(IWarehouseCommandExecutor executor) {
		_executor = executor;
	}

	private INamedTableIdResolver SchemaInfo {
		get { return _executor.SchemaInfo; }
	}

	public IReadOnlyList<Results.DatabaseView> RetrievePublishedViewsInDependencyOrder(CancellationToken cancellationToken) {
		// 1. Retrieve views
		QSelect query = CreateAllViewsSelect();
		IReadOnlyList<Results.DatabaseView> viewRows = ExecuteAndGetViews(query, cancellationToken);

		// 2. Retrieve dependencies
		IReadOnlyList<DatabaseViewReference> viewReferences = _executor.GetViewDependencies(cancellationToken);

		// 3. Order dependencies
		return ApplyDependencyOrder(viewRows, viewReferences);
	}

	/// <summary>
	/// This filters only on the pipeline id column, so it returns every view stored for that
	/// pipeline across all StorePublishedView calls.
	/// </summary>
	public IReadOnlyList<Results.DatabaseView> RetrievePipelinePublishedViews(DomainObjectId pipelineId, CancellationToken cancellationToken) {
		QSelect query = CreateAllViewsSelect();
		query.AddConstraint(CreatePipelineConstraint(pipelineId));

		return ExecuteAndGetViews(query, cancellationToken);
	}

	private IReadOnlyList<Results.DatabaseView> ExecuteAndGetViews(QSelect select, CancellationToken cancellationToken) {
		Relational.IDataTable resultTable = _executor.ExecuteTableQuery(select, cancellationToken);

		// Column ordinals are looked up by name for each row rather than assumed from select
		// order. Schema and view name are joined back into a NamedTableId.
		Results.DatabaseView Create(Relational.IDataRow dataRow) {
			string schemaName = (string)dataRow[resultTable.Schema.Ordinal(SchemaNameColumn)];
			string viewName = (string)dataRow[resultTable.Schema.Ordinal(ViewNameColumn)];
			
			return new Results.DatabaseView(new NamedTableId(schemaName, viewName));
		}

		// ToArray runs the row conversion immediately, so the returned list is fully built before
		// this method returns.
		return resultTable.Rows.Select(Create).ToArray();
	}
	
	private static QSelect CreateAllViewsSelect() {
		var table = new QTable(PipelinePublishedViewRepositorySchema.TableId);

		var select = new QSelect(table);
		select.AddColumns(
			new QColumnBase[] {
				new QColumn(SchemaNameColumn) { Table = table },
				new QColumn(ViewNameColumn) { Table = table }
			});

		return select;
	}

	private static IConstraint CreatePipelineConstraint(DomainObjectId pipelineId) {
		var eqPipelineId = new QTwoExpressionConstraint(
			new QColumn(PipelineIdColumn),
			ConstraintOperator.Equal,
			new QLiteral(PipelineIdDataType, pipelineId.ToString()));

		return eqPipelineId;
	}

	public void StorePublishedView(DomainObjectId pipelineId, Results.DatabaseView view, CancellationToken cancellationToken) {
		// The pipeline id is stored as a Guid string. Each call adds a separate row, and nothing
		// here checks whether that view is already recorded.
		IModifySql insert = CreateInsert((Guid)pipelineId, view);
		_executor.ExecuteNonQuery(insert, cancellationToken);
	}

	public void ClearPublishedViews(CancellationToken cancellationToken) {
		IModifySql delete = CreateDelete();
		_executor.ExecuteNonQuery(delete, cancellationToken);
	}

	private static IModifySql CreateDelete() {
		// A truncate removes rows for every pipeline, not just one, so callers that clear must
		// re-store all pipelines' views.
		IModifySql qTruncate = new QTruncate(PipelinePublishedViewRepositorySchema.TableId);
		return qTruncate;
	}

	private QInsert CreateInsert(
		Guid pipelineId,
		Results.DatabaseView view) {
		// The view's table id is resolved through the executor's schema info, and the resolved
		// Schema and Table parts are what get persisted.
		NamedTableId schemaName = SchemaInfo.Resolve(view.TableId);

		var insert = new QInsert(PipelinePublishedViewRepositorySchema.TableId);
		insert.AddColumnValuePair(new QColumn(PipelineIdColumn), new QLiteral(PipelineIdDataType, pipelineId.ToString()));
		insert.AddColumnValuePair(new QColumn(SchemaNameColumn), new QLiteral(PropertyValueDataType, schemaName.Schema));
		insert.AddColumnValuePair(new QColumn(ViewNameColumn), new QLiteral(PropertyValueDataType, schemaName.Table));
		
		return insert;
	}

	/// <summary>
	/// Builds one node per view. A referenced view's node lists the views that use it. Example: if
	/// B selects from A, then A becomes a node whose Dependencies is [B], and B becomes a node with
	/// none.
	/// </summary>
	private static IReadOnlyList<Results.DatabaseView> ApplyDependencyOrder(IReadOnlyList<Results.DatabaseView> viewRows, IReadOnlyList<DatabaseViewReference> viewReferences) {
		// Dependency rows are keyed by the referencing view. Only references made by views in
		// viewRows are kept, then regrouped as referenced view to referencing views.
		ILookup<NamedTableId, DatabaseViewReference> referencingViews = viewReferences.ToLookup(r => r.TableId);
		ILookup<NamedTableId,NamedTableId> referencedViewsLookup = 
			viewRows
				.SelectMany(r => referencingViews[r.TableId])
				.ToLookup(r => r.ReferencedView, r => r.TableId);
		
		var databaseViewCollection = new DatabaseViewCollection();

		// The keys of referencedViewsLookup become nodes even when they are not in viewRows, so
		// those referenced objects also appear in the result.
		IEnumerable<DatabaseViewDependencies> dependencyViews = referencedViewsLookup
			.Select(v => new DatabaseViewDependencies(v.Key, v, databaseViewCollection));

		// Published views that nothing references still need nodes so they are walked. They get an
		// empty used-by list.
		IEnumerable<DatabaseViewDependencies> ndependencyViews = 
			viewRows
				.Where(v => !referencedViewsLookup.Contains(v.TableId))
				.Select(v => new DatabaseViewDependencies(v.TableId, Array.Empty<NamedTableId>(), databaseViewCollection))
				.Distinct();

		// The shared collection is filled only here. Nodes already hold a reference to it, and
		// their Dependencies resolve against it lazily during the walk. KeyedCollection throws if
		// two nodes share a table id.
		databaseViewCollection.AddRange(dependencyViews.Concat(ndependencyViews));

		var treeWalker = new TreeWalker<DatabaseViewDependencies>(databaseViewCollection);

		var orderedViews = new List<Results.DatabaseView>();

		// The output order is exactly the order in which TreeWalker visits nodes through their
		// Dependencies.
		treeWalker.Iterate(n => {
			orderedViews.Add(new Results.DatabaseView(n.TableId));
		});

		return orderedViews;
	}

	/// <summary>
	/// Indexes dependency nodes by table id so the Dependencies property can look up a used-by
	/// view's node.
	/// </summary>
	private class
		DatabaseViewCollection : KeyedCollection<NamedTableId, DatabaseViewDependencies> {
		protected override NamedTableId GetKeyForItem(DatabaseViewDependencies item) {
			return item.TableId;
		}
	}

	private class DatabaseViewDependencies : Results.DatabaseView, IHasDependencies<DatabaseViewDependencies> {
		private readonly IReadOnlyList<NamedTableId> _usedBy;
		private DatabaseViewCollection _databaseViews;

		public
			DatabaseViewDependencies(
				NamedTableId tableId,
				IEnumerable<NamedTableId> usedBy,
				DatabaseViewCollection databaseViews) : base(tableId) {
			_databaseViews = databaseViews;
			_usedBy = usedBy.ToList();
		}

		public IEnumerable<DatabaseViewDependencies> Dependencies {
			// The Contains check skips used-by ids with no node, since the KeyedCollection indexer
			// throws for a missing key.
			get { return _usedBy.Where(d => _databaseViews.Contains(d)).Select(d => _databaseViews[d]); }
		}
	}
}
