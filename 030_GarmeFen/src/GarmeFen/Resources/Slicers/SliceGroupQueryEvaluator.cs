/*
 * Builds and runs MDX queries that list the slices (member tuples) a slicer group can offer,
 * optionally restricted by an external filter provider and by earlier slice-group selections. Each
 * public entry point chooses its column sets. GetGroupQuery then puts them on a single columns
 * axis, ExecuteGroupQuery runs the MDX through an ADOMD data manager, and BuildResult splits the
 * returned tuples into the main slices and any extra-set groups. Each extra set is preceded on the
 * axis by a separator tuple carrying a fixed Guid, which BuildResult recognises by unique name.
 * Queries ask for the slice limit plus two tuples, so the result can report that the limit was
 * exceeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.CubeModel;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Threading;
using Pelvazo.Utilities;
using static Pelvazo.CubeModel.CubeDefinitionExtensions;
using static Pelvazo.CubeModel.Factory.AbstractPelvazoCellSetFactory;
using static Pelvazo.Query.CubeDefinitionFactory;
using static Pelvazo.Query.QueryParts.QueryPart;
using static Pelvazo.Query.QueryParts.TemplateInstanceCreation;
using static Pelvazo.Query.SystemResources;

namespace GarmeFen.Resources.Slicers
{
	internal class SliceGroupQueryEvaluator : ISliceGroupQueryEvaluator
	{
		/// <summary>
		/// Added to _sliceLimit in CreateSliceLimitConstant so the server can return more tuples
		/// than the limit; for example, a limit of 50 requests 52, and BuildResult's CountExceeds
		/// check can then see the overflow.
		/// </summary>
		private const int ExtraTuplesToDetectSliceLimitExceeded = 2;
		/// <summary>
		/// Used as the Guid of the separator formula member; IsExtraSetSeparatorTuple finds
		/// separators by searching member unique names for this Guid's string form.
		/// </summary>
		private static readonly Guid ExtraSetsSeparatorGuid =
			new Guid("04A0FFAF-D310-43F6-AA00-5A433EED347A");
		private ICubeConnectionInfo _connection;
		private readonly MeasureContextFromFilters _slicerMeasureContextProvider;
		private SlicerQuery _availableSetQuery;
		private IFilterProvider _externalFilterProvider;
		private int _sliceLimit;

		public SliceGroupQueryEvaluator(
			ICubeConnectionInfo connection, SlicerQuery availableSetQuery,
			IFilterProvider externalFilterProvider, int sliceLimit)
		{
			_connection = connection;
			_availableSetQuery = availableSetQuery;
			_externalFilterProvider = externalFilterProvider;
			_sliceLimit = sliceLimit;
			// Feeds NonEmptyOnMeasures in VisibleSlices, built from the same connection and
			// external filters this evaluator applies.
			_slicerMeasureContextProvider =
				new MeasureContextFromFilters(_connection, _externalFilterProvider);
		}

		public SliceGroupQueryResult EvaluateGroupQuery(
			Dimensionality dimensionality, IEnumerable<ISet> extraSets,
			SetList precedingSliceGroupFilters, bool applyFilters = true)
		{
			// Materialized because the list is used twice: to build the query and again in
			// BuildResult to choose head or tail trimming.
			var groupSets = _availableSetQuery.SliceGroupSets(dimensionality).ToList();
			var groupQuery = GetGroupQuery(
				groupSets, extraSets, precedingSliceGroupFilters, applyFilters);
			var cellSetResult = ExecuteGroupQuery(groupQuery, _connection);
			return BuildResult(groupSets, cellSetResult);
		}

		public SliceGroupQueryResult EvaluateSearchQuery(
			Dimensionality dimensionality, SetList precedingSliceGroupFilters,
			string searchText, bool applyFilters = true)
		{
			var groupSets = _availableSetQuery.SliceGroupSets(dimensionality).ToList();
			// Takes the descendants (self and before) of the group sets, keeps those matching
			// StartsWith on searchText, adds their ascendants so matches keep their parents, then
			// intersects with the same descendant set to stay within the group.
			var intersectedSet = SystemTemplate.Intersect(
				new SetList(SystemTemplate.Ascendants(new SetList(SystemTemplate.StartsWith(
					new SetList(SystemTemplate.Descendants(
						new SetList(groupSets), DescendantsFlag.SelfAndBefore)), searchText)))),
				new SetList(SystemTemplate.Descendants(
					new SetList(groupSets), DescendantsFlag.SelfAndBefore)));
			// No extra sets are passed, so the result holds only the main slice group.
			var groupQuery = GetGroupQuery(
				new[] { (ISet)intersectedSet },
				System.Array.Empty<ISet>(),
				precedingSliceGroupFilters,
				applyFilters);
			var cellSetResult = ExecuteGroupQuery(groupQuery, _connection);
			return BuildResult(new[] { (ISet)intersectedSet }, cellSetResult);
		}

		public IReadOnlyCollection<PelvazoTuple> EvaluateExpandQuery(
			ISet expansionSet, SetList precedingSliceGroupFilters, bool applyFilters = true)
		{
			var groupQuery = GetGroupQuery(
				new[] { expansionSet },
				System.Array.Empty<ISet>(), precedingSliceGroupFilters, applyFilters);
			var cellSetResult = ExecuteGroupQuery(groupQuery, _connection);
			// Only the base slices are returned; the exceeded flag and extra-set groups are
			// dropped.
			return BuildResult(new[] { expansionSet }, cellSetResult).BaseSlices;
		}

		private AnalysisQuery GetGroupQuery(
			IReadOnlyList<ISet> groupSets, IEnumerable<ISet> extraSets,
			SetList precedingSliceGroupFilters, bool applyFilters)
		{
			// Axis order matters: the main group's visible slices come first, then for each extra
			// set a separator tuple followed by that set's visible slices, which is the layout
			// BuildResult splits on.
			var columnSets =
				VisibleSlices(ReplaceMemberTemplateInstancesWithPlaceholders(groupSets),
					precedingSliceGroupFilters).ToEnumerable().Concat(
						extraSets.SelectMany(s =>
							ExtraSetGroup(s, precedingSliceGroupFilters)));
			var result = new AnalysisQuery();
			result.Axes.Add(new Axis(AxisEnum.Columns, columnSets.ToArray()));
			result.Axes.Add(new Axis(AxisEnum.Rows));
			// Without filters the query has no external filter providers, although preceding
			// slice-group filters still shape the non-empty check in VisibleSlices.
			if (applyFilters)
			{
				result.ExternalFilterProviders.Add(_externalFilterProvider);
				result.ExternalFilterProviders.Add(
					new SetListFilterProvider(precedingSliceGroupFilters, _connection));
			}

			return (result);
		}

		private static IReadOnlyList<ISet> ReplaceMemberTemplateInstancesWithPlaceholders(
			IReadOnlyList<ISet> groupSets)
		{
			// Cloned so that replacing member values below leaves the caller's sets unchanged.
			var result = groupSets.Select(set => set.Clone()).ToList();
			foreach (var setComponentContainerSet in TopLevelMemberTemplates(result)
				.OfType<SetComponentContainerSet>())
			{
				// Each top-level member template becomes a constant-1 custom formula on the first
				// hierarchy of the first set, keeping the original Guid; with no templates the
				// loop never touches result[0].
				var placeholderNumericMeasure =
					SystemTemplate.CustomFormula(
						new FormulaMember(
							(TypedTemplateInstance)1d.ToQueryPart()), new Hierarchy(result[0]
							.Dimensionality.First()));
				placeholderNumericMeasure.Guid = setComponentContainerSet.Member.Value.Guid;
				setComponentContainerSet.Member.Value = new FormulaMember(placeholderNumericMeasure);
			}

			return result;
		}

		/// <summary>
		/// Complement of TopLevelMemberTemplates: after flattening named and custom sets, keeps
		/// those that do not unwrap to a MemberTemplateInstance.
		/// </summary>
		public static IReadOnlyList<ISet> ExceptTopLevelMemberTemplates(
			IEnumerable<ISet> modifiedGroupSets)
		{
			return modifiedGroupSets.FlattenNamedSetsAndCustomSets().Where(s =>
				s.UnwrapSets(false) is not MemberTemplateInstance).ToArray();
		}

		public static IReadOnlyList<ISet> TopLevelMemberTemplates(
			IEnumerable<ISet> modifiedGroupSets)
		{
			return modifiedGroupSets.FlattenNamedSetsAndCustomSets().Where(s =>
				s.UnwrapSets(false) is MemberTemplateInstance).ToArray();
		}

		private IEnumerable<ISet> ExtraSetGroup(ISet set, SetList precedingSliceGroupFilters)
		{
			// The separator must come first so the split in BuildResult starts a new group at each
			// extra set.
			yield return ExtraSetsSeparatorTuple(set.Dimensionality);
			yield return VisibleSlices(set.ToEnumerable(), precedingSliceGroupFilters);
		}

		private static ISet ExtraSetsSeparatorTuple(IReadOnlyList<string> dimensionality)
		{
			// Puts the separator member on the first hierarchy and a Hierarchy entry on each
			// remaining one, so the tuple has the same dimensionality as the extra set.
			return new SetList(ExtraSetsSeparatorMember(dimensionality.First()).ToEnumerable()
				.Concat(DefaultMembers(dimensionality.Skip(1))).Select(member => member.ToSet())).WrapInCustomSet();
		}

		private static ISetComponent ExtraSetsSeparatorMember(string hierarchy)
		{
			var numericTemplate =
				(NumericTemplateInstance)CreateTemplateInstance(
					CustomFormula, ExtraSetsSeparatorGuid);
			numericTemplate.SetInstanceValue("@Formula", new FormulaMember(0.ToQueryPart()));
			numericTemplate.SetInstanceValue(
				"@ParentHierarchy", new Hierarchy(hierarchy));
			numericTemplate.Dimensionality.Add(hierarchy);
			return numericTemplate.ToSetComponent();
		}

		private static IEnumerable<Hierarchy> DefaultMembers(
			IEnumerable<string> hierarchies)
		{
			return hierarchies.Select(hierarchy => new Hierarchy(hierarchy));
		}

		private ISet VisibleSlices(
			IReadOnlyList<ISet> groupSets, SetList precedingSliceGroupFilters)
		{
			// Order of steps: non-empty on measures under the preceding filters, then
			// ExceptUnknownChildren wrapping, then Head or Tail, chosen from the unwrapped
			// groupSets.
			return
				SliceLimit(
					ExceptUnknownChildren(
						groupSets.NonEmptyOnMeasures(
							_slicerMeasureContextProvider, precedingSliceGroupFilters)), groupSets);
		}

		private static IReadOnlyList<ISet> ExceptUnknownChildren(IReadOnlyList<ISet> sets)
		{
			// Requires at least one set, since First() is called; measures-only dimensionality is
			// returned unwrapped.
			var dimensionality = sets.First().Dimensionality;
			if (dimensionality.IsMeasuresOnly())
				return sets;
			// Each hierarchy wraps the previous result; for hierarchies A and B this yields
			// ExceptUnknownChildren(ExceptUnknownChildren(sets, A), B) as a single set.
			return dimensionality.Aggregate(sets, (current, hierarchy) =>
				WrapExceptUnknownChildren(current, hierarchy, dimensionality));
		}

		private static IReadOnlyList<ISet> WrapExceptUnknownChildren(
			IReadOnlyList<ISet> sets, string hierarchy,
			IEnumerable<string> dimensionality)
		{
			var result =
				(SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.ExceptUnknownChildren);
			result.SetInstanceValue("@Set", new SetList(sets));
			result.SetInstanceValue("@Hierarchy", new Hierarchy(hierarchy));
			result.Dimensionality.AddRange(dimensionality);
			return result.ToEnumerable();
		}

		private SetTemplateInstance SliceLimit(
			IReadOnlyList<ISet> slicesToLimit, IEnumerable<ISet> originalSliceSets)
		{
			var dimensionality = slicesToLimit.First().Dimensionality;
			var result =
				(SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(
					KeepTailEndOfSlices(originalSliceSets.ToList()) ? Tail : Head);
			result.SetInstanceValue("@Set", new SetList(slicesToLimit));
			result.SetInstanceValue("@Count", new FormulaMember(CreateSliceLimitConstant()));
			result.Dimensionality.AddRange(dimensionality);
			return result;
		}

		private NumericTemplateInstance CreateSliceLimitConstant()
		{
			return (_sliceLimit + ExtraTuplesToDetectSliceLimitExceeded).ToQueryPart();
		}

		private static IPelvazoCellSet ExecuteGroupQuery(AnalysisQuery groupQuery, ICubeConnectionInfo connection)
		{
			var adomdDataManager = StaticAdomdDataManagerFactory.CreateAdomdDataManager(connection);
			var cube = $"[{connection.CubeName}]";
			var groupMdx = groupQuery.GetMdxCommandText(cube, connection);
			var result = adomdDataManager.Execute(groupMdx, null,
				"SliceGroupQueryEvaluator.ExecuteGroupQuery");
			return result;
		}

		private SliceGroupQueryResult BuildResult(
			IReadOnlyList<ISet> groupSets, IPelvazoCellSet cellSetResult)
		{
			// A missing cell set or one with no axes yields no slices, a false exceeded flag and
			// no extra groups.
			if ((cellSetResult == null) || cellSetResult.Axes.None())
			{
				return new SliceGroupQueryResult(System.Array.Empty<PelvazoTuple>(), false,
					System.Array.Empty<IReadOnlyCollection<PelvazoTuple>>());
			}
			_availableSetQuery.QueryMemberPopulator(_connection).PopulateResults(
				cellSetResult);
			var tuples
				= cellSetResult.Axes[0].Tuples.Split(IsExtraSetSeparatorTuple).ToList();
			var allSlices = (tuples.FirstOrDefault() ?? Enumerable.Empty<PelvazoTuple>())
				.ToList();
			// Duplicates are removed before trimming, but the exceeded flag counts allSlices,
			// duplicates included.
			var nonDuplicateSlices = NonDuplicateTuples(allSlices);
			// With a limit of 50 and 52 tuples returned, Take keeps the first 50 and TakeLast
			// keeps the last 50, and the flag is true.
			return new SliceGroupQueryResult(
				(KeepTailEndOfSlices(groupSets)
						? nonDuplicateSlices.TakeLast(_sliceLimit)
						: nonDuplicateSlices.Take(_sliceLimit))
					.ToList(),
				allSlices.CountExceeds(_sliceLimit),
				tuples.Skip(1).NotNull().Select(s => s.ToList()).ToList());
		}

		private static bool IsExtraSetSeparatorTuple(PelvazoTuple tuple)
		{
			return (tuple.Members.First().UniqueName
				.Contains(ExtraSetsSeparatorGuid.ToString()));
		}

		private bool KeepTailEndOfSlices(IReadOnlyList<ISet> sliceGroupSets)
		{
			// Tail trimming applies only to time hierarchies whose sets carry no ordering
			// template.
			return IsTimeDimensionality(sliceGroupSets.Dimensionality()) &&
			       !SlicesAreOrdered(sliceGroupSets);
		}

		private bool IsTimeDimensionality(IEnumerable<string> dimensionality)
		{
			return (GetCubeDef(_connection).IsTimeHierarchy(dimensionality));
		}

		private static bool SlicesAreOrdered(IReadOnlyList<ISet> sliceSets)
		{
			// Ordered if any flattened set is a typed template whose resource is OrderedSet, or
			// has any OrderedSet template instance; each set is cast to ITemplateAugmentable for
			// the second test.
			return sliceSets.FlattenSingularCustomSets(true).Any(s => 
				s.IfIs((TypedTemplateInstance ti) => ti.TemplateResource.OrderedSet) ||
			                                                   ((ITemplateAugmentable)s).TemplateInstances.Any(
				                                                   ti => ti.TemplateResource.OrderedSet));
		}

		private static IEnumerable<PelvazoTuple> NonDuplicateTuples(IEnumerable<PelvazoTuple> tuples)
		{
			// Drops every tuple for which HasDuplicateMember is true.
			return tuples.Where(tuple => (!tuple.HasDuplicateMember()));
		}
	}
}
