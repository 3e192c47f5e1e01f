/*
 * Turns a cell-set resource's analysis query into a paged snapshot. BuildViewQuery clones the
 * query and, for axes 0 and 1, layers expansions, collapses, hidden members and tuples, header
 * formatting and axis counts onto the copy; it then adds hierarchize and sort templates and
 * reshapes single-axis queries. GetCellSet runs that copy through the diagnostic evaluator, and
 * the snapshot builder turns the result into a CellSetSnapshot. Several steps also prune the
 * resource's own stored expansions, hidden members, hidden tuples and sorts, so building a view
 * query changes the resource. After every Evaluate, the query parts flagged as modified are reset.
 */
namespace GarmeFen.Resources.CellSets
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;
	using GarmeFen.Core.Resources.DataSources;
	using GarmeFen.Resources.CellSets.ExpandCollapses;

	using GarmeFen.Resources.Olap.Mdx;
	using GarmeFen.Resources.Query;
	using GarmeFen.Resources.Query.QueryBuilders;
	using Pelvazo.CubeModel;
	using Pelvazo.Collections;
	using Pelvazo.Helpers;
	using Pelvazo.Localization;
	using Pelvazo.Logging;
	using Pelvazo.Olap.Adomd;
	using Pelvazo.Olap.Query;

	using Pelvazo.Query;
	using Pelvazo.Query.CubeModel;
	using Pelvazo.Query.Filters;
	using Pelvazo.Query.Connections;
	using Pelvazo.Query.QueryParts;
	using SystemResources = Pelvazo.Query.SystemResources;
	using Tuple = Pelvazo.Query.QueryParts.Tuple;
	using Pelvazo.Text;
	using Pelvazo.Utilities;

	public abstract class CellSetEvaluator : ICellSetEvaluator
	{
		/// <summary>
		/// Set as InternalFormulaMarker on the empty-measure formula member that
		/// ApplyHeaderConditionalFormatting adds, so that member carries a recognisable marker.
		/// </summary>
		public static readonly string HeaderFormattingMarker = "HeaderFormatting" + QueryConstants.PelvazoToken;

		private readonly ICellSetDiagnosticQueryEvaluator _diagnosticEvaluator;

		/// <summary>
		/// Lazily filled by the ModifiedQueryParts getter and emptied at the end of each Evaluate
		/// call.
		/// </summary>
		private IList<IQueryPart> _modifiedQueryParts = new List<IQueryPart>();

		private readonly CellSetSnapshotBuilder _snapshotBuilder;

		protected CellSetResource ResourceInstance { get; set; }

		public bool ShowHiddenMembers { get; set; }

		/// <summary>
		/// Write-only; the value is passed straight to the snapshot builder, which owns the
		/// setting.
		/// </summary>
		internal bool SuppressSpacerVines
		{
			set
			{
				_snapshotBuilder.SuppressSpacerVines = value;
			}
		}

		private bool IsRowsOnlyQuery
		{
			// Rows-only queries are moved onto the column axis by AdjustForSingleAxisQuery, so
			// paging rectangles and dimension indexes are swapped wherever this is checked.
			get { return ResourceInstance.Query.IsRowsOnly; }
		}

		protected CellSetEvaluator(CellSetResource resource,
			ICellSetDiagnosticQueryEvaluator diagnosticEvaluator,
			CellSetSnapshotBuilder snapshotBuilder = null)
		{
			ResourceInstance = resource;
			_diagnosticEvaluator = diagnosticEvaluator;
			// Without an injected builder, the default one creates a new CellSetSnapshot for the
			// same resource for each page.
			_snapshotBuilder = snapshotBuilder 
				?? new CellSetSnapshotBuilder(
					ResourceInstance,
					page => new CellSetSnapshot(resource, page));
		}

		public CellSetSnapshot Evaluate()
		{
			return Evaluate(DefaultPagingRectangle);
		}

		public CellSetSnapshot Evaluate(IPagingRectangle page)
		{
			// Supplies one empty known-levels sequence for each of the two axes.
			return Evaluate(
				page,
				Enumerable.Repeat(0, 2).Select(i => Enumerable.Empty<IPelvazoLevel>()));
		}

		protected virtual IPagingRectangle DefaultPagingRectangle
		{
			get { return PagingRectangle.Entire; }
		}

		public CellSetSnapshot Evaluate(IPagingRectangle page, IEnumerable<IEnumerable<IPelvazoLevel>> knownLevels)
		{
			// Stays null when CanBeQueried fails, so callers must handle a null snapshot.
			CellSetSnapshot resultSnapshot = null;

			if (CanBeQueried())
			{
				resultSnapshot = Query(page, knownLevels);
			}

			// Modified flags are reset even when no query ran, so the next read of
			// ModifiedQueryParts rescans the query.
			ModifiedQueryParts.ForEach(p => QueryPart.SetModified(p, false));
			ModifiedQueryParts.Clear();

			return resultSnapshot;
		}

		private CellSetSnapshot Query(IPagingRectangle page, IEnumerable<IEnumerable<IPelvazoLevel>> knownAxisLevels)
		{
			// Axis count templates are added only when a page is requested; a null page queries
			// without them.
			bool includeAxisCounts = (page != null);
			AnalysisQuery viewQuery = BuildViewQuery(includeAxisCounts);

			// The query copy has its rows moved onto columns, so the requested page is swapped to
			// match; a null page is passed through unchanged.
			IPelvazoCellSet cellSet = GetCellSet (viewQuery, IsRowsOnlyQuery && page != null ? page.SwapAxes() : page);

			return _snapshotBuilder.Build (cellSet, page, knownAxisLevels, IsRowsOnlyQuery);
		}

		/// <summary>
		/// Returns rows by columns. When the resource cannot be queried it returns 1 x 1. Otherwise
		/// it runs a dimensions-only MDX command directly through an ADOMD data manager, bypassing
		/// the diagnostic evaluator and paging.
		/// </summary>
		public virtual Size EvaluateQueryDimensions()
		{
			if (!CanBeQueried())
				return new Size (1, 1);

			var viewQuery = BuildViewQuery (false);
			string cubeRef = "[" + ResourceInstance.Connection.CubeName + "]";
			var adomdDataManager = StaticAdomdDataManagerFactory.CreateAdomdDataManager (ResourceInstance.Connection);
			string commandText = viewQuery.GetCellSetDimensionsMdx (cubeRef, ResourceInstance.Connection);
			var cellSet = adomdDataManager.Execute(commandText, new CubeQueryDetails(ResourceInstance), "EvaluateQueryDimensions");
			return GetSizeFromDimensionsCellSet(viewQuery, cellSet);
		}

		private Size GetSizeFromDimensionsCellSet(AnalysisQuery viewQuery, IPelvazoCellSet cellSet)
		{
			// With no axes there is nothing to count, so the result is 1 x 1.
			if (viewQuery.Axes.None())
				return new Size(1, 1);

			// Cell 0 holds the row count and cell 1 the column count. For example, values 12 and 5
			// give Size(12, 5). With a single axis only cell 0 is read: a rows-only query reports
			// it as columns, giving Size(1, n), and any other query reports it as rows, giving
			// Size(n, 1).
			int rouwIndex = 0;
			int columnIndex = 1;
			if (viewQuery.Axes.Count == 1)
			{
				columnIndex = IsRowsOnlyQuery ? 0 : -1;
				rouwIndex = IsRowsOnlyQuery ? -1 : 0;
			}

			var columns = columnIndex >= 0 ? GetAxisSizeFromDimensionsCellSet(cellSet, columnIndex) : 1;
			var rows = rouwIndex >= 0 ? GetAxisSizeFromDimensionsCellSet(cellSet, rouwIndex) : 1;

			return new Size(rows, columns);
		}

		private static int GetAxisSizeFromDimensionsCellSet(IPelvazoCellSet cellSet, int index)
		{
			// The count is converted with the invariant culture and floored at 1, so an empty axis
			// still reports one row or column.
			return Math.Max(1, Convert.ToInt32(cellSet[0, index].Value, CultureInfo.InvariantCulture));
		}

		protected virtual bool CanBeQueried()
		{
			// A query is only run when the connection allows it, a query exists, and at least one
			// set sits on the first two axes.
			return ResourceInstance.Connection.CanQuery() && ResourceInstance.Query != null &&
				   ResourceInstance.Query.Axes.Take(2).SelectMany(a => a.Sets.Sets).Any();
		}

		protected IPelvazoCellSet GetCellSet(AnalysisQuery modifiedQuery, IPagingRectangle page)
		{
			// The page is widened with ExpandByOne before evaluation; a null page stays null and
			// means no paging.
			page = page != null ? page.ExpandByOne() : null;
			var generator = CreateMdxGenerator();

			var cellSet = _diagnosticEvaluator.Evaluate(ResourceInstance.Query, 
				modifiedQuery,
				page,
				generator,
				ResourceInstance.Connection,
				new CubeQueryDetails(ResourceInstance));

			// The cell set is normalised so the snapshot builder can always index a second axis.
			EnsureAxes(cellSet);
			return cellSet;
		}

		private MdxGenerator CreateMdxGenerator()
		{
			// Every generator gets the same three member-property providers, so Query,
			// EvaluateQueryDimensions and GetMdx emit matching member properties.
			return new MdxGenerator(ResourceInstance, 
																		new List<IQueryMemberProperties> 
																{ 
																	new PivotTableQueryMemberProperties(ResourceInstance), 
																	new MapChartMemberProperties(ResourceInstance),
																	new LinkAttributeMemberProperties(ResourceInstance),
																});
		}


		public string GetMdx()
		{
			AnalysisQuery query = BuildViewQuery(false);
			// Builds MDX without axis counts and with PagingRectangle.None.
			return GetMdx(query, PagingRectangle.None).CommandText;
		}
		public string GetMdx(IPagingRectangle page)
		{
			// The page must not be null for rows-only queries, because SwapAxes is called on it.
			// Unlike GetCellSet, the page is not widened here.
			var actualPage = IsRowsOnlyQuery ? page.SwapAxes() : page;

			AnalysisQuery query = BuildViewQuery(false);
			return GetMdx(query, actualPage).CommandText;
		}

		private IMdx<IPelvazoCellSet> GetMdx(AnalysisQuery query, IPagingRectangle page)
		{
			var generator = CreateMdxGenerator();
			return generator.GenerateMdx(query, page);
		}

		/// <summary>
		/// Order matters here. Expansions are cleaned before being applied. The per-axis steps
		/// share topLeftCellTuple, so axis 0 adds its members before axis 1 completes the tuple.
		/// Hierarchize and sort run on the finished axes. The single-axis adjustment comes last
		/// because it reorders the axes and may remove one.
		/// </summary>
		protected internal virtual AnalysisQuery BuildViewQuery(bool includeAxisCounts)
		{
			AnalysisQuery queryCopy = CopyQuery();

			var topLeftCellTuple = new Tuple();

			// This prunes the lists stored on the resource, not on the copy, so stale expansions
			// are dropped permanently.
			CleanUpExpansions(ResourceInstance.Expansions, queryCopy);

			for (int index = 0; index < 2; index++)
			{
				ApplyExpansions(index, queryCopy);
				ApplyCollapsedMembers(index, queryCopy);
				ApplyHiddenMembers(index, queryCopy);
				ApplyHiddenTuples(queryCopy, index);
				ApplyHeaderConditionalFormatting(queryCopy, ResourceInstance.Connection, index, topLeftCellTuple);
				ApplyAxisCount(includeAxisCounts, index, queryCopy);
			}

			ApplyHierarchize(queryCopy);
			ApplySorting(queryCopy);

			AdjustForSingleAxisQuery(queryCopy);

			return queryCopy;
		}

		/// <summary>
		/// Expects the query to have at least as many axes as there are expansion lists, because
		/// query.Axes[i] is read for each one.
		/// </summary>
		private void CleanUpExpansions(List<SerializableUnknownTypeList<IExpansion>> expansions, AnalysisQuery query)
		{
			var cubeDef = CubeDefinitionFactory.GetCubeDef(ResourceInstance.Connection);

			for (int i = 0; i < expansions.Count; i++)
			{
				// Expansions whose hierarchy is no longer on the axis, or whose member can no
				// longer be resolved in the cube, are removed. The survivors are sorted, which
				// fixes the order in which ApplyExpansions folds them.
				RemoveExpansionsNotUsedOnAxis(expansions[i], query.Axes[i].Dimensionality);
				RemoveExpansionsWithMembersNotInCube(ResourceInstance.Expansions[i], query, cubeDef);
				expansions[i].Sort();
			}
		}

		private static void RemoveExpansionsNotUsedOnAxis(SerializableUnknownTypeList<IExpansion> expansions, List<string> axisDimensionality)
		{
			expansions.RemoveAll(expansion => !axisDimensionality.Contains(expansion.Hierarchy));
		}

		private static void RemoveExpansionsWithMembersNotInCube(SerializableUnknownTypeList<IExpansion> expansions, AnalysisQuery query, ICubeDefinition cubeDef)
		{
			expansions.RemoveAll(t => t.UniqueNameCubeObject.UniqueName.GetPelvazoMember(cubeDef,query) == null);
		}

		private void ApplyCollapsedMembers(int axisIndex, AnalysisQuery queryCopy)
		{
			if (!HasCollapsedMembers(axisIndex))
				return;

			// First the descendants after each collapsed member are excluded. Then calculated
			// members whose parent is a collapsed member, or lies below one, are excluded as well,
			// passed through unchanged.
			var collapsesMembers = ResourceInstance.CollapsedMembers[axisIndex].Select(m => new Member(m.UniqueName, m.Hierarchy)).ToList();
			ApplySetListModification(queryCopy, ResourceInstance.Connection, axisIndex, SystemResources.Except, collapsesMembers,
				ms => SystemTemplate.Descendants(new SetList(ms), DescendantsFlag.After));
			var descendantCalculatedMemberInstances = GetDescendantCalculatedMemberInstances(queryCopy, collapsesMembers);
			ApplySetListModification(queryCopy, ResourceInstance.Connection, axisIndex, SystemResources.Except, descendantCalculatedMemberInstances, ms=>ms);
		}

		private bool HasCollapsedMembers(int axisIndex)
		{
			// The Count check lets the stored list have fewer entries than the two axes
			// BuildViewQuery visits.
			return ResourceInstance.CollapsedMembers.Count > axisIndex && ResourceInstance.CollapsedMembers[axisIndex].Any();
		}

		private void ApplyExpansions(int axisIndex, AnalysisQuery queryCopy)
		{
			if (HasExpansions(axisIndex))
			{
				var axisSets = new SetList(queryCopy.Axes[axisIndex].Sets.Sets);
				// Each expansion receives the set list produced by the previous one, starting from
				// the axis's original sets, in the order fixed by CleanUpExpansions.
				SetList expandedList = ResourceInstance.Expansions[axisIndex].ToList().Aggregate(axisSets, (sets, expansion) => expansion.Expand(sets));
				queryCopy.Axes[axisIndex].Sets.Sets.Init(expandedList.Sets);
			}
		}
		private bool HasExpansions(int axisIndex)
		{
			return ResourceInstance.Expansions.Count > axisIndex && ResourceInstance.Expansions[axisIndex].Count > 0;
		}

		private void ApplyHiddenMembers(int axisIndex, AnalysisQuery queryCopy)
		{
			if (!HasHiddenMembers(axisIndex))
				return;

			// Stored hidden members whose hierarchy is no longer on this axis are removed from the
			// resource itself.
			CleanHiddenMembers(queryCopy, axisIndex);


			var hiddenMembers = 
				ResourceInstance
					.HiddenMembers[axisIndex]
					.Select(m => new Member(m.UniqueName, m.Hierarchy));
			// Hidden members are excluded together with their descendants at the Self flag,
			// grouped per hierarchy by ApplySetListModification.
			ApplySetListModification(queryCopy, ResourceInstance.Connection, axisIndex, SystemResources.Except, 
				hiddenMembers,
				ms => SystemTemplate.Descendants(new SetList(ms), DescendantsFlag.Self));
		}

		private void CleanHiddenMembers(AnalysisQuery queryCopy, int axisIndex)
		{
			var axisDimensionality = queryCopy.Axes[axisIndex].Dimensionality;
			ResourceInstance.HiddenMembers[axisIndex].RemoveAll(t => !axisDimensionality.Contains(t.Hierarchy));
		}
		private bool HasHiddenMembers(int axisIndex)
		{
			// ShowHiddenMembers turns off hiding without discarding the stored hidden members.
			return !ShowHiddenMembers && ResourceInstance.HiddenMembers.Count > axisIndex && ResourceInstance.HiddenMembers[axisIndex].Any();
		}

		private void ApplyHiddenTuples(AnalysisQuery queryCopy, int axisIndex)
		{
			Axis axis = queryCopy.Axes[axisIndex];
			
			// HiddenTuples must contain an entry for both axes, because it is indexed without a
			// Count check. Subtotals, or summaries on an axis with measures, wipe all stored
			// hidden tuples for the axis.
			if (axis.IncludeSubtotals || AnalysisQuery.AreSummariesAppliedToAxisWithMeasures(axis))
				ResourceInstance.HiddenTuples[axisIndex].Clear(); 

			// A tuple survives only if its hierarchies match the axis dimensionality exactly and
			// in the same order.
			ResourceInstance.HiddenTuples[axisIndex].RemoveAll(t => !Enumerable.SequenceEqual(t.Dimensionality, axis.Dimensionality));

			var cubeDef = CubeDefinitionFactory.GetCubeDef(ResourceInstance.Connection);
			ResourceInstance.HiddenTuples[axisIndex].RemoveAll(t => t.Members.Any(m => m.UniqueName.GetPelvazoMember(cubeDef, queryCopy) == null));

			// The pruning above runs even when ShowHiddenMembers is set; only adding the Except
			// template is skipped.
			if (!HasHiddenTuples(axisIndex))
				return;
			var hiddenTuplesSetList =
				new SetList(
					ResourceInstance.HiddenTuples[axisIndex].Select(
						t => new SetComponentContainerSet(new Tuple(t.Members.Select(m => m.UniqueName))) as ISet));
			
			// Hidden tuples are excluded through an axis-level Except template, and only @Set2 is
			// filled here.
			SetTemplateInstance templateInstance = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Except);
			templateInstance.SetInstanceValue("@Set2", hiddenTuplesSetList);
			templateInstance.Dimensionality.AddRange(queryCopy.Axes[axisIndex].Dimensionality);
			queryCopy.Axes[axisIndex].TemplateInstances.Add(templateInstance);
		} 

		private bool HasHiddenTuples(int axisIndex)
		{
			return !ShowHiddenMembers && ResourceInstance.HiddenTuples.Count > axisIndex && ResourceInstance.HiddenTuples[axisIndex].Any();
		}

		private static void ApplyAxisCount(bool includeAxisCounts, int axisIndex, AnalysisQuery queryCopy)
		{
			// Each axis gets its own SummaryAxisCount template, which is only requested when a
			// page is being fetched.
			if (includeAxisCounts)
				queryCopy.Axes[axisIndex].TemplateInstances.Add(
					TemplateInstanceCreation.CreateTemplateInstance(SystemResources.SummaryAxisCount));
		}

		protected virtual AnalysisQuery CopyQuery()
		{
			return (AnalysisQuery) ResourceInstance.Query.Clone();
		}

		/// <summary>
		/// Rebuilds each axis as a new Axis that keeps the original Guids. The axis name is parsed
		/// with Enum.Parse, which throws if the name is not an AxisEnum value.
		/// </summary>
		protected void CopyQueryPropertiesTo(AnalysisQuery queryCopy)
		{
			queryCopy.ExternalFilterProviders.AddRange(ResourceInstance.Query.ExternalFilterProviders);
			queryCopy.CellProperties = ResourceInstance.Query.CellProperties;
			queryCopy.SignFlips = ResourceInstance.Query.SignFlips;
			queryCopy.Calculations = ResourceInstance.Query.Calculations;
			queryCopy.FormattingCalculations = ResourceInstance.Query.FormattingCalculations;
			queryCopy.Axes.AddRange(ResourceInstance.Query.Axes.Select(a =>
			{
				var copiedAxis = new Axis(new SetList(a.Sets.Sets) { Guid = a.Sets.Guid }, (AxisEnum)Enum.Parse(typeof(AxisEnum), a.Name.Value)) { Guid = a.Guid };
				copiedAxis.Sets.Guid = a.Sets.Guid;
				copiedAxis.TemplateInstances.AddRange(a.TemplateInstances);
				copiedAxis.CollapsedHierarchies = a.CollapsedHierarchies;
				copiedAxis.CollapsesList = a.CollapsesList;
				copiedAxis.ExpandsList = a.ExpandsList;
				copiedAxis.ExtendedProperties.Init(a.ExtendedProperties);
				copiedAxis.IncludeSubtotals = a.IncludeSubtotals;
				copiedAxis.SubtotalSuppressHierarchies = a.SubtotalSuppressHierarchies;
				return copiedAxis;
			}));
		}

		/// <summary>
		/// Selects calculated-member instances whose parent member equals one of the given members
		/// or has one of them as an ascendant in the cube.
		/// </summary>
		private IEnumerable<ISetComponent> GetDescendantCalculatedMemberInstances(AnalysisQuery queryCopy, IEnumerable<Member> ascendants)
		{
			var cubeDef = CubeDefinitionFactory.GetCubeDef(ResourceInstance.Connection);
			return queryCopy
				.RecurseOnQuery(
				qp =>
				{
					var parentMember = QueryPart.CalcMemberInstanceParentMember(qp);
					return parentMember != null
					       && ascendants.Any(m => m.UniqueName == parentMember.UniqueName || cubeDef.IsAscendant(m.UniqueName, parentMember.UniqueName));
				})
				.Cast<ISetComponent>();
		}


		private static void ApplySetListModification(AnalysisQuery query, ICubeConnectionInfo connection,
			int axisIndex, Guid modifierTemplateId, IEnumerable<ISetComponent> modifierMembers, Func<ISet, ISet> applyTemplate)
		{
			var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);
			// Member modifiers missing from the cube are dropped; other set components pass
			// through untested.
			modifierMembers = modifierMembers.Where(qp => !qp.IfIs<Member>(m => cubeDef.GetMember(m.UniqueName) == null));

			var combinedSets = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CustomSet);
			combinedSets.SetInstanceValue("@Set", new SetList(query.Axes[axisIndex].Sets.Sets));

			var hierarchies = query.Axes[axisIndex].Dimensionality;
			// Modifiers are grouped by their first hierarchy, so each one applies to the Extract
			// of that hierarchy.
			var groupedModifiers = modifierMembers.GroupBy(m => m.Dimensionality.FirstOrDefault());
			query.Axes[axisIndex].Sets.Sets.Clear();
			// Set once any hierarchy receives a modifier; if it stays false, the original sets are
			// restored below.
			bool isFirst = false;
			foreach (var hierarchy in hierarchies)
			{
				var matchingModifiers = groupedModifiers.FirstOrDefault(group => group.Key == hierarchy);
				ISet cachedCombinedSets = hierarchy == hierarchies.First()
					? combinedSets : new ReferenceSet(combinedSets);
				SetTemplateInstance extractedHierarchy = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Extract);
				var builder = new TemplateInstanceQueryBuilder(query, extractedHierarchy, connection);
				builder.InternalAddToSetList("@Set", cachedCombinedSets);
				extractedHierarchy.SetInstanceValue("@Hierarchy", new Hierarchy(hierarchy));
				extractedHierarchy.Dimensionality.Add(hierarchy);
				extractedHierarchy.DimensionalityPercolated = true;
				extractedHierarchy.IsValid = true;

				if (matchingModifiers == null)
				{
					QueryPartBuilder.AddToSetListWithoutValidation(query.Axes[axisIndex].Sets, extractedHierarchy);
				}
				else
				{
					var modifierMembersSets = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CustomSet);
					modifierMembersSets.SetInstanceValue("@Set", new SetList(matchingModifiers.Select(m => new SetComponentContainerSet(m))));

					var modifierSet = applyTemplate(modifierMembersSets);

					SetTemplateInstance exceptByAscendants = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(modifierTemplateId);
					builder = new TemplateInstanceQueryBuilder(query, exceptByAscendants, connection);
					builder
							.InternalAddToSetList("@Set1", extractedHierarchy)
							.InternalAddToSetList("@Set2", modifierSet);
					exceptByAscendants.Dimensionality.Add(hierarchy);
					QueryPartBuilder.AddToSetListWithoutValidation(query.Axes[axisIndex].Sets, exceptByAscendants);
					isFirst = true;
				}
			}

			if (!isFirst)
			{
				// This may happen when collapsing members which seem to not exist in the cube anymore. Let's revert the set.
				query.Axes[axisIndex].Sets.Sets.Clear();
				query.Axes[axisIndex].Sets.Sets.AddRange(((SetList)combinedSets.GetInstanceValue("@Set")).Sets);
			}
		}

		/// <summary>
		/// Does nothing unless some HeaderFormatting calculation exists. Otherwise it builds an
		/// empty-measure tuple and places it on the opposite axis. Calculations whose RowsColumns
		/// value equals this axis index as a plain string, such as "0", then apply to that tuple.
		/// </summary>
		private static void ApplyHeaderConditionalFormatting(AnalysisQuery query, ICubeConnectionInfo connection, int axisIndex, Tuple topLeftCellTuple)
		{
			bool formattingExists = false;
			List<CalculationTemplateInstance> conditionalFormatting = new List<CalculationTemplateInstance>();
			foreach (var calculation in query.FormattingCalculations)
			{
				var cti = calculation as CalculationTemplateInstance;
				if (cti.TemplateInstance.TemplateResource.Id == SystemResources.HeaderFormatting)
				{
					formattingExists = true;
					if ((string)cti.GetInstanceValue(SystemResources.HeaderFormatting_RowsColumns) == axisIndex.ToPlainString())
						conditionalFormatting.Add(cti);
				}
			}
			if (!formattingExists)
				return;

			var otherAxis = axisIndex == 1 ? 0 : 1;
			string formattingHierarchyId;
			// The empty measure's hierarchy is chosen in this order: the first hierarchy of the
			// other axis; otherwise [Measures] if this axis lacks it; otherwise the first cube
			// hierarchy not on this axis.
			if (query.Axes[otherAxis].Sets.Dimensionality.Count > 0)
				formattingHierarchyId = query.Axes[otherAxis].Sets.Dimensionality[0];
			else if (query.Axes[axisIndex].Sets.Dimensionality.None(h => h == "[Measures]"))
				formattingHierarchyId = "[Measures]";
			else
				formattingHierarchyId = CubeDefinitionFactory.GetCubeDef(connection).GetFirstNonMatchingHierarchy(query.Axes[axisIndex].Sets.Dimensionality);
			var emptyMeasure = (NumericTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.EmptyMeasure);
			emptyMeasure.Dimensionality.Add(formattingHierarchyId);
			var emptyMeasureFormula = new FormulaMember(emptyMeasure) { InternalFormulaMarker = HeaderFormattingMarker };
			var tuple = new Tuple(emptyMeasureFormula);
			// The remaining hierarchies of the other axis are added as plain Hierarchy parts. For
			// example, if the other axis has [Measures] and [Date], the tuple becomes
			// (EmptyMeasure, [Date]), matching its dimensionality.
			query.Axes[otherAxis].Sets.Dimensionality.Skip(1).ForEach((hierarchy) => tuple.Members.Add(new Hierarchy(hierarchy)));


			// Axis 0 only collects its members into the shared top-left tuple. On axis 1 the tuple
			// is complete, and an OverrideCellValue calculation fixes that cell to 1.0.
			if (axisIndex == 0)
			{
				topLeftCellTuple.Members.AddRange(tuple.Members);
			}
			else if (axisIndex == 1 || query.Axes[otherAxis].Sets.Sets.Count == 0)
			{
				topLeftCellTuple.Members.AddRange(tuple.Members);
				var overrideCellValue = (CalculationTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.OverrideCellValue);
				overrideCellValue.SetInstanceValue("@For", new SetList(new SetComponentContainerSet(topLeftCellTuple)));
				overrideCellValue.SetInstanceValue("@As", new FormulaMember(FormulaType.Numeric, QueryPart.ToQueryPart(1.0)));
				query.Calculations.Add(overrideCellValue);
			}

			var tupleContainerSet = new SetComponentContainerSet(tuple);

			// Every header-formatting calculation matched to this axis gets the tuple added to its
			// For set.
			conditionalFormatting.ForEach(
									delegate(CalculationTemplateInstance calculationTempate)
									{
										calculationTempate.For.Sets.Add(tupleContainerSet);
									});

			// A single-hierarchy tuple is inserted at position 0 of the other axis. A wider tuple
			// is combined with the existing sets by a Union template, which replaces those sets.
			if (tupleContainerSet.Dimensionality.Count == 1)
			{
				QueryPartBuilder.AddToSetListWithoutValidation(query.Axes[otherAxis].Sets, tupleContainerSet, 0);
			}
			else
			{
				var calculateTemplate = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Union);
				calculateTemplate.SetInstanceValue("@Set1", new SetList(tupleContainerSet));
				calculateTemplate.SetInstanceValue("@Set2", new SetList(query.Axes[otherAxis].Sets.Sets));
				calculateTemplate.Dimensionality.AddRange(tupleContainerSet.Dimensionality);
				query.Axes[otherAxis].Sets.Sets.Clear();
				query.Axes[otherAxis].Sets.Sets.Add(calculateTemplate);
			}
		}


		private void ApplyHierarchize(AnalysisQuery queryToHierarchize)
		{
			// Exclude adds no hierarchize template. First passes @Post = 0, and any other position
			// passes 1, on every axis.
			if (ResourceInstance.AggregatePosition != Pelvazo.XpressionGrid.AggregatePosition.Exclude)
			{
				foreach (Axis axis in queryToHierarchize.Axes)
				{
					var templateInstance = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.HierarchizeAxis);
					templateInstance.SetInstanceValue("@Post", ResourceInstance.AggregatePosition == Pelvazo.XpressionGrid.AggregatePosition.First?0:1);
					axis.TemplateInstances.Add(templateInstance);
				}
			}
		}

		protected virtual void ApplySorting(AnalysisQuery queryToSort)
		{
			// Stored sorts are cleaned on the resource first, so OrderBy holds only entries that
			// survive that cleanup.
			ResourceInstance.CleanUpSorts();

			if (queryToSort.ColumnsAxis.Sets.Sets.Any())
				ApplySortingToAxis(queryToSort, 0);

			if (queryToSort.RowsAxis.Sets.Sets.Any())
				ApplySortingToAxis(queryToSort, 1);
		}

		private void ApplySortingToAxis(AnalysisQuery queryToSort, int axis)
		{
			// Each order entry adds its own AxisOrder template, in OrderBy order. The key tuple
			// becomes the numeric formula, and the value picks ascending or descending.
			foreach (var orderPair in ResourceInstance.OrderBy[axis])
			{
				var sortOnTuple = CellSetResource.CreateQueryTupleFromPelvazoTuple(orderPair.Key, queryToSort);

				var orderFormulaOn = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.AxisOrder);
				orderFormulaOn.SetInstanceValue("@Formula", new FormulaMember(FormulaType.Numeric, sortOnTuple));

				// For example, BreakHierarchy with ascending gives "BASC", and no break with
				// descending gives "DESC".
				var orderType = (ResourceInstance.BreakHierarchy ? "B" : string.Empty) + (orderPair.Value ? "ASC" : "DESC");
				orderFormulaOn.SetInstanceValue("@OrderType", orderType);

				queryToSort.Axes[axis].TemplateInstances.Add(orderFormulaOn);
			}
		}

		/// <summary>
		/// Expects two axes at this point. For rows-only queries the axes are reordered with
		/// Move(0, 1) and the first axis is renamed Columns. A second axis without sets is then
		/// removed.
		/// </summary>
		private void AdjustForSingleAxisQuery(AnalysisQuery queryCopy)
		{
			if (IsRowsOnlyQuery)
			{
				queryCopy.Axes.Move(0, 1);
				queryCopy.Axes[0].Name = new LocalizableCubeString(AxisEnum.Columns.ToString());
			}

			if (queryCopy.Axes[1].Sets.Sets.Count == 0)
			{
				queryCopy.Axes.RemoveAt(1);
			}
		}

		private static void EnsureAxes(IPelvazoCellSet cellSet)
		{
			// A single returned axis with an empty second axis gets a placeholder tuple; a cell
			// set with only one axis object gets an empty second axis.
			if (cellSet.AxesReturned == 1 && cellSet.Axes[1].Tuples.Count == 0)
			{
				var member = Pelvazo.XpressionGrid.PartialTupleTreeNodeInfo.PlaceholderMember;
				cellSet.Axes[1].Tuples.Add(new PelvazoTuple(member));
			}
			else if (cellSet.Axes.Count == 1)
			{
				cellSet.Axes.Add(new PelvazoAxis(new List<PelvazoTuple>()));
			}
		}

		private IList<IQueryPart> ModifiedQueryParts
		{
			get
			{
				// The list is cached only while non-empty; an empty result triggers a fresh
				// recursion on the next access.
				if (_modifiedQueryParts.None())
				{
					_modifiedQueryParts = ResourceInstance.Query.RecurseOnQuery(qp => QueryPart.GetModified(qp), null, null, null, QueryPartTraversal.DoNotRecurseOnMissingResource);
				}

				return _modifiedQueryParts;
			}
		}

		public static void LimitAxis(AnalysisQuery query, ICubeConnectionInfo connection, AxisIndex axis, int count)
		{
			var headFunction = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.AxisHead);
			var builder = new TemplateInstanceQueryBuilder(query, headFunction, connection);
			builder.InternalAddToFormula(FormulaType.Numeric, "@Count", QueryPart.ToQueryPart(count));
			query.Axes[(int)axis].TemplateInstances.Add(headFunction);
		}
	}
}
