/*
 * Upgrades saved cellset resources in two ways: a chain of deferred state upgrades run on a loaded
 * CellSetResource, and XML rewrites that move a resource's serialized XML from one numbered format
 * version to the next. Each state step checks DeferredUpgradeVersion for its own starting number,
 * does its work and then raises the number by one. The state steps resolve stored members, tuples
 * and cell addresses against the cube definition and query. Wherever an update makes two keys
 * equal, the values for those keys are merged. Several steps need a connection that can query, so
 * a resource may stay at an earlier version until a later call. The XML methods edit the element
 * they are given in place, and the caller chooses which ones to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.CellSets.ExpandCollapses;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Query;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;
using Pelvazo.XpressionGrid;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Resources.CellSets.BackwardsCompatibility
{
	/// <summary>
	/// Methods used to upgrade the state and the XML of cellset resources from an older version to a newer version of the product.
	/// </summary>
	internal static class CellSetResourceBackwardsCompatibility
	{
		#region State Upgrade

		/// <summary>
		/// Runs every step in order. Each step only acts at exactly its own starting version, so
		/// one call advances as far as it can and then stops. For example, at version 2 with a
		/// connection that cannot query, the first two steps do nothing and step 2→3 is skipped.
		/// The later steps then also see version 2 and do nothing.
		/// </summary>
		public static void DeferredUpgrade(CellSetResource resource)
		{
			DeferredUpgradeFrom0To1(resource);
			DeferredUpgradeFrom1To2(resource);
			DeferredUpgradeFrom2To3(resource);
			DeferredUpgradeFrom3To4(resource);
			DeferredUpgradeFrom4To5(resource);
			DeferredUpgradeFrom5To6(resource);
			DeferredUpgradeFrom6To7(resource);

			// The slicer upgrade runs on every call, whatever the version, and is given a delegate
			// that yields the resource's connection as a sequence.
			resource.Slicers.DeferredUpgrade(() => resource.Connection.ToEnumerable());
		}

		/// <summary>
		/// Resolves stored members against the cube and query. Sort keys are converted to query
		/// members first; the later tuple pass then runs over those same sort keys again.
		/// </summary>
		private static void DeferredUpgradeFrom0To1(CellSetResource resource)
		{
			if (resource.DeferredUpgradeVersion == 0 && resource.Connection.CanQuery())
			{
				ReplaceOrderByCalcMembersWithQueryMembers(resource);
				PopulatePositioningMemberInformation(resource);
				PopulateAndReorderAddressTuples(resource);
				PopulateCellAddresses(resource);
				PopulateRenameMembers(resource);
				resource.DeferredUpgradeVersion = 1;
			}
		}

		private static void DeferredUpgradeFrom1To2(CellSetResource resource)
		{
			if (resource.DeferredUpgradeVersion == 1)
			{
				// Passing false strips every non-significant member whose hierarchy is on no query
				// axis, not only members ending in ".[All]".
				StripSlicerAxisAllMembersFromCellAddresses(resource, false);
				resource.DeferredUpgradeVersion = 2;
			}
		}

		private static void DeferredUpgradeFrom2To3(CellSetResource resource)
		{
			if (resource.DeferredUpgradeVersion == 2 && resource.Connection.CanQuery())
			{
				// The steps from here on only swap stored hierarchies, members and tuples for
				// versions resolved from the cube or query; anything that cannot be resolved is
				// kept as it was.
				PopulateMemberProperties(resource);
				PopulateCollapsedAndSubtotalSuppressHierarchies(resource);
				PopulateCollapsesListAndExpandsList(resource);
				PopulateCollapsedAndHiddenMembers(resource);
				PopulateHierarchyHeaderStylesHierarchies(resource);
				PopulateHierarchyRenamesHierarchies(resource);
				resource.DeferredUpgradeVersion = 3;
			}
		}

		private static void DeferredUpgradeFrom3To4(CellSetResource resource)
		{
			if (resource.DeferredUpgradeVersion == 3)
			{
				// This step needs no query and changes no state; it only moves the version on.
				resource.DeferredUpgradeVersion = 4;
			}
		}

		private static void DeferredUpgradeFrom4To5(CellSetResource resource)
		{
			if (resource.DeferredUpgradeVersion == 4 && resource.Connection.CanQuery())
			{
				// Expansions must be read out of the query before the drill-down template
				// instances they come from are removed; if the two calls were swapped, the
				// expansions would be lost.
				RecoverExpansionsFromQuery(resource);
				RemoveExpansionsFromTheQuery(resource.Query);
				resource.DeferredUpgradeVersion = 5;
			}
		}

		private static void DeferredUpgradeFrom5To6(CellSetResource resource)
		{
			if (resource.DeferredUpgradeVersion == 5 && resource.Connection.CanQuery())
			{
				// Every member in sort keys, positioning, address tuples, cell addresses and
				// renames is passed through the conversion below.
				UpdateAddressMembers(resource, m => ConvertQueryMemberToPelvazoCalculatedMemberInstanceMember(resource, m));
				resource.DeferredUpgradeVersion = 6;
			}
		}

		internal static void DeferredUpgradeFrom6To7(CellSetResource resource)
		{
			if (resource.DeferredUpgradeVersion == 6)
			{
				// Unlike steps 0→1, 2→3, 4→5 and 5→6, this step runs even when the connection
				// cannot query.
				CollapseReferencesBetweenFiltersAndQuery(resource);
				resource.DeferredUpgradeVersion = 7;
			}
		}
		#region Upgrade from 5 to 6

		/// <summary>
		/// Returns the member unchanged unless it is a QueryMember whose SourceQueryPartId resolves
		/// in the query to a PelvazoCalculatedMemberInstance. In that case it is wrapped together
		/// with that instance, the query and the cube definition.
		/// </summary>
		private static IPelvazoMember ConvertQueryMemberToPelvazoCalculatedMemberInstanceMember(CellSetResource resource, IPelvazoMember member)
		{
			if (!(member is QueryMember queryMember))
			{
				return member;
			}

			if (!(resource.Query.FindQueryPart(queryMember.SourceQueryPartId) is PelvazoCalculatedMemberInstance instance))
			{
				return member;
			}

			return new PelvazoCalculatedMemberInstanceMember(member, instance, resource.Query, resource.CubeDef);
		}

		#endregion

		#region Upgrade from 4 to 5

		/// <summary>
		/// Makes sure there are at least two expansion lists, then pairs the first two query axes
		/// with those lists and fills each list from its axis.
		/// </summary>
		private static void RecoverExpansionsFromQuery(CellSetResource resource)
		{
			if (resource.Expansions == null)
			{
				resource.Expansions = new List<SerializableUnknownTypeList<IExpansion>>();
			}

			// Pads the list up to two entries; lists that already exist are kept and are
			// reinitialized below.
			while (resource.Expansions.Count < 2)
			{
				resource.Expansions.Add(new SerializableUnknownTypeList<IExpansion>());
			}

			resource.Query.Axes.Take(2).ForEach2(resource.Expansions,
				(axis, expansions) => expansions.Init(UpgradedExpansions(axis, resource.CubeDef)));
		}

		private static IEnumerable<IExpansion> UpgradedExpansions(Axis axis, ICubeDefinition cubeDef)
		{
			// Expanded levels come before expanded members in the combined sequence.
			return ExpandedLevelsInAxis(axis, cubeDef).Concat(ExpandedMembersInAxis(axis, cubeDef));
		}

		private static IEnumerable<IExpansion> ExpandedMembersInAxis(Axis axis, ICubeDefinition cubeDef)
		{
			bool wasModified;
			return
				axis.RecurseOnQuery(qp => QueryPart.IsSystemTemplate(qp, SystemResources.DrillDownMember), null,
					null, null, null, out wasModified)
					.OfType<SetTemplateInstance>().Select(t => t.GetInstanceValue("@Set2"))
					.OfType<SetList>()
					.SelectMany(s => QueryPart.UnwrapSetComponents(s.Sets, false))
					.OfType<Member>()
					.Select(m => new ExpandedMember(cubeDef.GetMember(m.UniqueName) ?? new PelvazoMember(m.UniqueName, m.Hierarchy)));
		}

		private static IEnumerable<IExpansion> ExpandedLevelsInAxis(Axis axis, ICubeDefinition cubeDef)
		{
			bool wasModified; 
			return
				axis.RecurseOnQuery(qp => QueryPart.IsSystemTemplate(qp, SystemResources.DrillDownLevel), null,
					null, null, null, out wasModified)
					.OfType<SetTemplateInstance>().Select(t => t.GetInstanceValue("@Level"))
					.OfType<Level>()
					.Select(l => new ExpandedLevel(cubeDef.GetLevel(l.UniqueName) ?? new PelvazoLevel(l.UniqueName, l.Hierarchy)));
		}

		/// <summary>
		/// Every query part that is an ISet loses all of its drill-down-level and drill-down-member
		/// template instances; other template instances stay.
		/// </summary>
		private static void RemoveExpansionsFromTheQuery(AnalysisQuery analysisQuery)
		{
			analysisQuery.RecurseOnQuery(qp => qp is ISet).ForEach(part
				=> ((ISet)part).TemplateInstances.RemoveAll(
					instance =>
						QueryPart.IsSystemTemplate(instance, SystemResources.DrillDownLevel) ||
						QueryPart.IsSystemTemplate(instance, SystemResources.DrillDownMember)));
		}

		#endregion

		#region Upgrade from 2 to 3

		/// <summary>
		/// Each list in HiddenMembers and CollapsedMembers has its members replaced in place by
		/// populated versions.
		/// </summary>
		private static void PopulateCollapsedAndHiddenMembers(CellSetResource resource)
		{
			ICubeDefinition cubeDef = resource.CubeDef;

			resource.HiddenMembers.ForEach(ml =>
				PopulateListPelvazoMembers(resource, ml, cubeDef));

			resource.CollapsedMembers.ForEach(ml =>
				PopulateListPelvazoMembers(resource, ml, cubeDef));
		}

		private static void PopulateListPelvazoMembers(CellSetResource resource, IList<IPelvazoMember> pelvazoMemberlist, ICubeDefinition cubeDef)
		{
			pelvazoMemberlist.Replace(m => GetPopulatedMember(m, cubeDef,resource.Query));
		}

		/// <summary>
		/// Only Analysis resources carry per-axis collapse and expand tuples; any other resource is
		/// returned unchanged.
		/// </summary>
		private static void PopulateCollapsesListAndExpandsList(CellSetResource resource)
		{
			if (!(resource is Analysis analysis))
			{
				return;
			}

			ICubeDefinition cubeDef = analysis.CubeDef;

			// Each tuple is rebuilt with every member populated, so tuple length and order are
			// kept.
			Func<IPelvazoTuple, IPelvazoTuple> transform = tuple => PopulatePelvazoTupleMembers(resource, tuple, cubeDef);

			analysis.AnalysisQuery.Axes.ForEach(
				axis =>
				{
					axis.CollapsesList.Replace(transform);
					axis.ExpandsList.Replace(transform);
				});
		}

		private static IPelvazoTuple PopulatePelvazoTupleMembers(CellSetResource resource, IPelvazoTuple tuple, ICubeDefinition cubeDef)
		{
			return new PelvazoTuple(tuple.Members.Select(m => GetPopulatedMember(m, cubeDef, resource.Query)));
		}

		/// <summary>
		/// Hierarchies the cube knows are swapped for the cube's instance, and unknown ones are
		/// kept, so the collapsed and subtotal-suppress lists keep their size.
		/// </summary>
		private static void PopulateCollapsedAndSubtotalSuppressHierarchies(CellSetResource resource)
		{
			if (!(resource is Analysis analysis))
			{
				return;
			}

			ICubeDefinition cubeDef = analysis.CubeDef;

			Func<IPelvazoHierarchy, IPelvazoHierarchy> transform = hierarchy => GetExistingPelvazoHierarchy(cubeDef, hierarchy) ?? hierarchy;

			analysis.AnalysisQuery.Axes.ForEach(
				axis =>
				{
					axis.CollapsedHierarchies.TransformItems(transform);
					axis.SubtotalSuppressHierarchies.TransformItems(transform);
				});
		}

		/// <summary>
		/// Each member property is replaced by the result of the populator built from the cube
		/// definition.
		/// </summary>
		private static void PopulateMemberProperties(CellSetResource resource)
		{
			DummyMemberPropertyPopulator dummyPopulator = new DummyMemberPropertyPopulator(resource.CubeDef);
			resource.PivotTableAppearance.MemberProperties.TransformItems(dummyPopulator.Populate);
		}

		private static void PopulateHierarchyHeaderStylesHierarchies(CellSetResource resource)
		{
			ICubeDefinition cubeDef = resource.CubeDef;

			// Only keys change here; each style value stays attached to its, possibly replaced,
			// hierarchy.
			resource.PivotTableAppearance.HierarchyHeaderStyles.TransformKeys(h => GetExistingPelvazoHierarchy(cubeDef, h) ?? h);
		}

		private static void PopulateHierarchyRenamesHierarchies(CellSetResource resource)
		{
			ICubeDefinition cubeDef = resource.CubeDef;

			resource.HierarchyRenames.TransformKeys(h => GetExistingPelvazoHierarchy(cubeDef, h) ?? h);
		}

		/// <summary>
		/// Returns null when the unique name is not in the cube, so callers can fall back to the
		/// stored hierarchy with ??.
		/// </summary>
		private static IPelvazoHierarchy GetExistingPelvazoHierarchy(ICubeDefinition cubeDefinition, IPelvazoHierarchy h) =>
			cubeDefinition.ExistsInCube(h.UniqueName) ? cubeDefinition.GetHierarchy(h.UniqueName) : null;

		#endregion

		#region Upgrading DummyLevels

		/// <summary>
		/// Matches a unique name ending in "[Missing level", a space, optional digits and "]". For
		/// example "[Geo].[Missing level 2]" and "[Geo].[Missing level ]" match, but
		/// "[Geo].[Missing level]" does not, because the space is required.
		/// </summary>
		private static readonly Regex DummyMissingLevelNameRegex = new Regex($"\\[{DummyMissingLevelName} \\d*\\]$");

		internal static bool IsDummyLevelUniqueName(this string levelUniqueName) =>
			DummyMissingLevelNameRegex.IsMatch(levelUniqueName);

		/// <summary>
		/// The regex above is built from this constant, so changing the text changes which names
		/// count as dummy levels.
		/// </summary>
		internal const string DummyMissingLevelName = "Missing level";

		#endregion

		/// <summary>
		/// Applies one member update to all five member-holding stores: sort keys, positioning,
		/// address tuples, cell addresses and renames.
		/// </summary>
		private static void UpdateAddressMembers(CellSetResource resource, Func<IPelvazoMember, IPelvazoMember> updateMember)
		{
			UpdateOrderByKeyMembers(resource, updateMember);
			UpdatePositioningMembers(resource, updateMember);
			UpdateAddressTupleMembers(resource, updateMember);
			UpdateCellAddressMembers(resource, updateMember);
			UpdateMemberRenames(resource, updateMember);
		}

		private static void ReplaceOrderByCalcMembersWithQueryMembers(CellSetResource resource)
		{
			ICubeDefinition cubeDef = resource.CubeDef;
			// Sort key members are converted to query members where the query allows it; the rest
			// are returned as the conversion gives them.
			UpdateOrderByKeyMembers(resource, member => QueryMember.ConvertResultMemberIfPossible(member, resource.Query, cubeDef));
		}

		/// <summary>
		/// Delegate contravariance lets a Func&lt;IPelvazoMember, IPelvazoMember&gt; be passed
		/// here. Each sort key tuple is rebuilt from its updated members, and only after all keys
		/// are rebuilt are the sorts cleaned up.
		/// </summary>
		private static void UpdateOrderByKeyMembers(CellSetResource resource, Func<PelvazoMember, IPelvazoMember> updateMember)
		{
			foreach (SerializableKeyValuePair<PelvazoTuple, bool> kv in resource.OrderBy.Flatten())
			{
				// Every key member in the sort order must be a PelvazoMember, or the cast throws.
				IEnumerable<IPelvazoMember> updatedMembers = kv.Key.Members.Cast<PelvazoMember>().Select(updateMember);
				kv.Key = new PelvazoTuple(updatedMembers);
			}

			resource.CleanUpSorts();
		}

		private static void PopulatePositioningMemberInformation(CellSetResource resource)
		{
			UpdatePositioningMembers(resource, member => GetPopulatedMember(member, resource.CubeDef, resource.Query));
		}

		/// <summary>
		/// Walks every positioning tree in pre-order and rewrites the stored member only on nodes
		/// that have one.
		/// </summary>
		private static void UpdatePositioningMembers(CellSetResource resource, Func<IPelvazoMember, IPelvazoMember> updateMember)
		{
			foreach (PartialTupleTreeNodeInfo node in resource.Positioning.SelectMany(a => a.PreOrder).
				Where(n => n.HasMember()).Select(n => n.NodeValue))
			{
				node.SerializableMember.Value = updateMember(node.Member);
			}
		}

		private static void PopulateAndReorderAddressTuples(CellSetResource resource)
		{
			// The first hierarchy of each axis is worked out once and shared by every tuple
			// transform below.
			IEnumerable<string> axisFirstHierarchies = GetFirstHierarchiesFromAxes(resource);

			Func<IPelvazoTuple, PelvazoTuple> transform = t => PopulateAndReorderTuple(t, resource, axisFirstHierarchies);

			UpdateAddressTuples(resource, transform);
		}

		private static void UpdateAddressTupleMembers(CellSetResource resource, Func<IPelvazoMember, IPelvazoMember> updateMember)
		{
			UpdateAddressTuples(resource, t => new PelvazoTuple(t.Members.Select(updateMember)));
		}

		/// <summary>
		/// Applies one tuple update to hidden tuples, sort keys, measure formatting, header styles
		/// and chart series. When keys collide, measure formatting and series keep the second value
		/// given to the merge. Header styles merge their property dictionaries instead, and keep
		/// their aggregate flag.
		/// </summary>
		private static void UpdateAddressTuples(CellSetResource resource, Func<IPelvazoTuple, PelvazoTuple> updateTuple)
		{
			resource.HiddenTuples.ForEach(ht => ht.TransformItems(updateTuple));

			resource.OrderBy.Flatten().ForEach(kv => kv.Key = updateTuple(kv.Key));

			// The cast uses delegate variance so the tuple update can be used where the keys are
			// PelvazoTuple.
			resource.MeasureFormatting.TransformKeysAndMergeValues((Func<PelvazoTuple, PelvazoTuple>)updateTuple,
				(a, b) => b);

			resource.PivotTableAppearance.HeaderStyles.TransformKeysAndMergeValues(
				na => new NodeAddress(updateTuple(na.Tuple), na.IsAggregate), MergeCellFormattingValues);

			resource.ChartAppearance.Series.Series.TransformKeysAndMergeValues(kv => updateTuple(kv.Key),
				(a, b) => b);
		}

		private static IEnumerable<string> GetFirstHierarchiesFromAxes(CellSetResource resource)
		{
			// Axes with no dimensionality give null and are dropped. The list is built once, so
			// the repeated Contains checks do not re-read the axes.
			return resource.Query.Axes.Select(a => a.Dimensionality.FirstOrDefault()).NotNullOrEmpty().ToList();
		}

		/// <summary>
		/// Populates every member, then reverses the tuple when its first hierarchy does not start
		/// any axis. For example, ([Product].[A], [Date].[2]) with axis first hierarchies {[Date]}
		/// becomes ([Date].[2], [Product].[A]).
		/// </summary>
		private static PelvazoTuple PopulateAndReorderTuple(IPelvazoTuple tuple, CellSetResource resource, IEnumerable<string> axisFirstHierarchies)
		{
			ICubeDefinition cubeDef = resource.CubeDef;
			IReadOnlyList<IPelvazoMember> members = tuple.Members
				.Select(m => GetPopulatedMember(m, cubeDef, resource.Query)).ToList();
			return !FirstTupleHierarchyDoesNotMatchAxisFirstHierarchy(members, axisFirstHierarchies)
				? new PelvazoTuple(members)
				: new PelvazoTuple(members.Reverse());
		}

		private static bool FirstTupleHierarchyDoesNotMatchAxisFirstHierarchy(IReadOnlyList<IPelvazoMember> members, IEnumerable<string> axisFirstHierarchies)
		{
			// Empty tuples and tuples led by an overall-summary member are never reversed.
			return members.Any() &&
				!members.First().UniqueName.IsOverallSummaryUniqueName() &&
				!axisFirstHierarchies.Contains(members.First().Hierarchy);
		}

		private static void PopulateCellAddresses(CellSetResource resource)
		{
			ICubeDefinition cubeDef = resource.CubeDef;

			Func<CellAddress, CellAddress> updateCellAddress = a => PopulateCellAddress(a, cubeDef, resource.Query);
			UpdateCellAddresses(resource, updateCellAddress);
		}

		private static void UpdateCellAddressMembers(CellSetResource resource, Func<IPelvazoMember, IPelvazoMember> updateMember)
		{
			UpdateCellAddresses(resource, ca => new CellAddress(ca.Members.Select(updateMember)));
		}

		/// <summary>
		/// When cell addresses collide, annotations keep the first value, the two style stores
		/// merge properties, and chart points merge their appearance.
		/// </summary>
		private static void UpdateCellAddresses(CellSetResource resource, Func<CellAddress, CellAddress> updateCellAddress)
		{
			resource.CellAnnotations.TransformKeysAndMergeValues(updateCellAddress, (a, b) => a);

			resource.PivotTableAppearance.CellStyles.TransformKeysAndMergeValues(updateCellAddress,
				MergeCellFormattingValues);

			resource.PivotTableAppearance.RowAndColumnStyles.TransformKeysAndMergeValues(updateCellAddress,
				MergeCellFormattingValues);

			resource.ChartAppearance.Points.Points.TransformKeysAndMergeValues(updateCellAddress, MergePointAppearance);
		}

		private static CellAddress PopulateCellAddress(CellAddress cellAddress, ICubeDefinition cubeDef, MdxQuery query)
		{
			// Built from SerializableMembers, so the new address holds one populated member for
			// each stored member.
			return new CellAddress(cellAddress.SerializableMembers.Select(m => GetPopulatedMember(m, cubeDef,query)));
		}

		private static void PopulateRenameMembers(CellSetResource resource)
		{
			UpdateMemberRenames(resource, member => GetPopulatedMember(member, resource.CubeDef, resource.Query));
		}

		private static void UpdateMemberRenames(CellSetResource resource, Func<IPelvazoMember, IPelvazoMember> updateMember)
		{
			// When two renamed members end up with the same key, the second name is kept.
			resource.MemberRenames.TransformKeysAndMergeValues(
				rename => updateMember(rename.Key),
				(n1, n2) => n2);
		}

		/// <summary>
		/// When no member is found for the unique name, the stored member is returned unchanged.
		/// Otherwise the result is the factory's duplicate made from the found member and the
		/// stored unique name.
		/// </summary>
		private static IPelvazoMember GetPopulatedMember(IPelvazoMember member, ICubeDefinition cubeDef, MdxQuery query)
		{
			IPelvazoMember retrieved = QueryHelper.GetPelvazoMember(member.UniqueName, cubeDef, query);
			return retrieved == null ? member : AbstractPelvazoCellSetFactory.GetDuplicateMember(retrieved, member.UniqueName);
		}
		#endregion

		#region Upgrade from 1 to 2

		/// <summary>
		/// Runs the collapser in both directions, query parts against filter sets and then filter
		/// sets against query parts, each time over list snapshots taken at the call.
		/// </summary>
		private static void CollapseReferencesBetweenFiltersAndQuery(CellSetResource resource)
		{
			QueryPartReferenceCollapser.CollapseAndCloneExternalReferences(
				resource.Query.QueryParts.ToList(), resource.Filters.FilterSets.Values.ToList());
			QueryPartReferenceCollapser.CollapseAndCloneExternalReferences(
				resource.Filters.FilterSets.Values.ToList(), resource.Query.QueryParts.ToList());
		}

		private static void StripSlicerAxisAllMembersFromCellAddresses(CellSetResource resourceInstance, bool onlyMembersEndingInAll)
		{
			// The set of every hierarchy that appears on any query axis; members of these
			// hierarchies are never stripped.
			HashSet<string> queryDimensionality = (from a in resourceInstance.Query.Axes from h in a.Dimensionality select h).ToHashSet();

			// Stripping can make two addresses equal. When that happens, colliding styles merge
			// per property and colliding annotations are joined.
			resourceInstance.PivotTableAppearance.CellStyles.TransformKeysAndMergeValues(
				kv => StripSlicerAxisAllMembers(kv.Key, queryDimensionality, onlyMembersEndingInAll),
				MergeCellFormattingValues);

			resourceInstance.CellAnnotations.TransformKeysAndMergeValues(
				kv => StripSlicerAxisAllMembers(kv.Key, queryDimensionality, onlyMembersEndingInAll),
				MergeAnnotations);
		}

		private static LocalizableString MergeAnnotations(LocalizableString item1, LocalizableString item2)
		{
			// Joins the two texts with a CRLF, so "A" and "B" become "A\r\nB". Only the Value text
			// of each item is carried over.
			return new LocalizableString(item1.Value + "\r\n" + item2.Value);
		}

		/// <summary>
		/// Changes item1 and returns it. For each property, item2's value wins, so {Bold,
		/// Color=red} merged with {Color=blue} gives {Bold, Color=blue}.
		/// </summary>
		private static SerializableDictionary<StyleProperty, string> MergeCellFormattingValues(
			SerializableDictionary<StyleProperty, string> item1, SerializableDictionary<StyleProperty, string> item2)
		{
			foreach (KeyValuePair<StyleProperty, string> item2Kvp in item2)
			{
				item1[item2Kvp.Key] = item2Kvp.Value;
			}

			return item1;
		}

		private static PointAppearance MergePointAppearance(
			PointAppearance appearance1, PointAppearance appearance2)
		{
			// For nullable settings the first non-null value wins, and a point is exploded if
			// either input is.
			return new PointAppearance
			{
				Color = appearance1.Color ?? appearance2.Color,
				IsExploded = appearance1.IsExploded || appearance2.IsExploded,
				LabelColor = appearance1.LabelColor ?? appearance2.LabelColor,
				LabelOptions = appearance1.LabelOptions ?? appearance2.LabelOptions,
				Transparent = appearance1.Transparent ?? appearance2.Transparent
			};
		}

		private static CellAddress StripSlicerAxisAllMembers(CellAddress address, IReadOnlyCollection<string> queryDimensionality, bool onlyMembersEndingInAll)
		{
			return new CellAddress(address.SerializableMembers.Where(member => !ShouldBeStripped(member, queryDimensionality, onlyMembersEndingInAll)));
		}

		/// <summary>
		/// A member is stripped only when it is not significant, its hierarchy is on no axis, and
		/// either the flag is false or the name ends in ".[All]". For example, a level-0
		/// "[Region].[X]" off the axes is stripped when the flag is false but kept when it is true.
		/// </summary>
		private static bool ShouldBeStripped(
			IPelvazoMember member, IReadOnlyCollection<string> queryDimensionality, bool onlyMembersEndingInAll)
		{
			return !IsSignificantSlicerMember(member) &&
					!queryDimensionality.Contains(member.Hierarchy) &&
					(member.UniqueName.EndsWith(".[All]", StringComparison.Ordinal) || !onlyMembersEndingInAll);
		}

		private static bool IsSignificantSlicerMember(IPelvazoMember member)
		{
			// Level numbers above zero, Pelvazo-specific members and measures all identify a cell,
			// so they are always kept.
			return member.LNum > 0 || member.UniqueName.IsPelvazoMemberUniqueName() || member.Hierarchy == "[Measures]";
		}

		#endregion

		#region Upgrade from 42 to 43

		/// <summary>
		/// The three chart conversions touch separate elements, so their order does not affect the
		/// result.
		/// </summary>
		public static void UpgradeXmlFrom42To43(XElement resourceXml, IUpgradeMessageLogger logger)
		{
			ConvertChartLegendTitlesToSingleLocalizableString(resourceXml, logger);
			ConvertChartTitleToLocalizableString(resourceXml);
			ConvertChartAxisTitlesToLocalizableStrings(resourceXml);
		}

		private static void ConvertChartLegendTitlesToSingleLocalizableString(XElement resourceXml, IUpgradeMessageLogger logger)
		{
			// The whole legend-title dictionary collapses into a single LegendTitle that holds the
			// first value. When there was more than one title, the logger records that the others
			// were dropped.
			XElement legendTitlesElement = resourceXml.Element("ChartAppearance", "LegendTitles");
			if (legendTitlesElement != null)
			{
				SerializableDictionary<string, string> legendTitles = legendTitlesElement.Deserialize<SerializableDictionary<string, string>>();
				if (legendTitles.None())
				{
					// If there are no labels, don't bother creating a localizable string (because that creates the odd situation of an unlocalizable 
					// string whose value is just an empty string).
					legendTitlesElement.Remove();
				}
				else
				{
					legendTitlesElement.ReplaceWith(new LocalizableString(legendTitles.Values.First()).Serialize(new XmlSerializerNamespaces(),
						"LegendTitle"));
					if (legendTitles.CountExceeds(1))
					{
						logger.Log(new UpgradeMessage(CellSetResourceText.Upgrade_MultipleLegendTitles));
					}
				}
			}
		}

		private static void ConvertChartTitleToLocalizableString(XElement resourceXml)
		{
			// The plain title text becomes a serialized LocalizableString under the same element
			// name.
			XElement legendTitlesElement = resourceXml.Element("ChartAppearance", "Title");
			legendTitlesElement?.ReplaceWith(new LocalizableString(legendTitlesElement.Value).Serialize(new XmlSerializerNamespaces(),
				"Title"));
		}

		private static void ConvertChartAxisTitlesToLocalizableStrings(XElement resourceXml)
		{
			// Covers the titles of both X and Y axes, and replaces each one with a
			// LocalizableString under the name "Title".
			resourceXml
				.Elements("ChartAppearance", "XAxes", "AxisCollection", "ChartAxis", "Title")
				.Concat(resourceXml.Elements("ChartAppearance", "YAxes", "AxisCollection", "ChartAxis", "Title"))
				.ReplaceWith(
					titleElement => new LocalizableString(titleElement.Value).Serialize(new XmlSerializerNamespaces(), "Title"));
		}

		#endregion

		#region Upgrade from 43 to 44

		public static void UpgradeXmlFrom43To44(XElement resourceXml)
		{
			ConvertCellAnnotationsToLocalizableStrings(resourceXml);
		}

		/// <summary>
		/// Keeps every cell address key and wraps each string annotation in a LocalizableString;
		/// the element keeps the name CellAnnotations.
		/// </summary>
		private static void ConvertCellAnnotationsToLocalizableStrings(XElement resourceXml)
		{
			var cellAnnotationsElement = resourceXml.Element("CellAnnotations");
			if (cellAnnotationsElement != null)
			{
				SerializableDictionary<CellAddress, string> cellAnnotations =
					cellAnnotationsElement.Deserialize<SerializableDictionary<CellAddress, string>>();
				SerializableDictionary<CellAddress, LocalizableString> localizableAnnotations =
					new SerializableDictionary<CellAddress, LocalizableString>();
				cellAnnotations.ForEach(kv => localizableAnnotations.Add(kv.Key, new LocalizableString(kv.Value)));
				cellAnnotationsElement.ReplaceWith(localizableAnnotations.Serialize(new XmlSerializerNamespaces(),
					"CellAnnotations"));
			}
		}

		#endregion

		#region Upgrade from 44 to 45

		public static void UpgradeXmlFrom44To45(XElement resourceXml)
		{
			InsertChartDisplayUnitsSetToNone(resourceXml);
		}

		private static void InsertChartDisplayUnitsSetToNone(XElement resourceXml)
		{
			// Appends a ChartDisplayUnits element with the value None to every X and Y chart axis.
			resourceXml
				.Elements("ChartAppearance", "XAxes", "AxisCollection", "ChartAxis")
				.Concat(resourceXml.Elements("ChartAppearance", "YAxes", "AxisCollection", "ChartAxis"))
				.ForEach(e => e.Add(new XElement("ChartDisplayUnits", "None")));
		}

		#endregion

		#region Upgrade from 45 to 45.1

		public static void UpgradeXmlFrom45To45Point1(XElement resourceXml)
		{
			// Removes the first ChartDisplayFormat child of each axis, if there is one, and
			// appends the inherited number format in its place.
			resourceXml
				.Elements("ChartAppearance", "XAxes", "AxisCollection", "ChartAxis")
				.Concat(resourceXml.Elements("ChartAppearance", "YAxes", "AxisCollection", "ChartAxis")).ForEach(axis =>
				{
					axis.Element("ChartDisplayFormat")?.Remove();
					axis.Add(NumberFormat.Inherit.Serialize(new XmlSerializerNamespaces(),
						"ChartDisplayFormat"));
				});
		}

		#endregion

		#region Upgrade from 45 to 46

		public static void UpgradeXmlFrom45To46(XElement resourceXml)
		{
			InsertOldLegendPlacementDefault(resourceXml);
		}

		private static void InsertOldLegendPlacementDefault(XElement resourceXml)
		{
			// First() throws when the theme components path is missing. The placement entry is
			// added only when its key is not already present.
			XElement components = resourceXml
				.Elements("ResourceThemeResource", "DisconnectedResourceOfTheme", "SerializableResource", "Theme",
					"Components").First();
			bool containsLegendPlacementKey = components
				.Elements("Item", "Key", "string").Values().Contains("Portal.Chart.LegendPlacement");

			if (!components.HasElements || !containsLegendPlacementKey)
			{
				components.Add(
					new XElement("Item",
						new XElement("Key", new XElement("string", "Portal.Chart.LegendPlacement")),
						new XElement("Value", new XElement("string", "8"))));
			}
		}

		#endregion

		#region Upgrade from 46 to 46.1

		public static void UpgradeXmlFrom46To46Point1(XElement resourceXml)
		{
			ConvertChartDisplayFormatEnumToNumberFormat(resourceXml);
		}

		/// <summary>
		/// Elements that already have attributes are left as they are. Plain-text values are parsed
		/// into a NumberFormat and written back under the same name.
		/// </summary>
		private static void ConvertChartDisplayFormatEnumToNumberFormat(XElement resourceXml)
		{
			resourceXml
				.Elements("ChartAppearance", "XAxes", "AxisCollection", "ChartAxis", "ChartDisplayFormat")
				.Concat(resourceXml.Elements("ChartAppearance", "YAxes", "AxisCollection", "ChartAxis", "ChartDisplayFormat")).ReplaceWith(
					formatStringElement => formatStringElement.HasAttributes
						? formatStringElement
						: NumberFormat.ParseNumberFormat(formatStringElement.Value).Serialize(new XmlSerializerNamespaces(),
							"ChartDisplayFormat"));
		}

		#endregion

		#region Upgrade from 46 to 47

		public static void UpgradeXmlFrom46To47(XElement resourceXml)
		{
			// Removes "CurrentTimeMember" instance values from every ExpressionTemplateInstance
			// anywhere in the document, whatever its depth.
			resourceXml.Descendants("ExpressionTemplateInstance")
				.Elements("InstanceValues", "Item").Where(e => e.Element("Key")?.Value == "CurrentTimeMember")
				.Remove();
		}

		#endregion

		#region Upgrade from 47 to 48

		public static void UpgradeXmlFrom47To48(XElement resourceXml)
		{
			InsertOldThemeDefault(resourceXml);
		}

		#endregion

		#region Upgrade from 48 to 49

		public static void UpgradeXmlFrom48To49(XElement resourceXml)
		{
			InsertOldSageThemeDefault(resourceXml);
		}

		/// <summary>
		/// Adds the six accent entries only when no Accent1 key exists. If Accent1 is present,
		/// nothing is added, even when other accents are missing.
		/// </summary>
		private static void InsertOldThemeDefault(XElement resourceXml)
		{
			var components = new Dictionary<string, string>()
				{{"BaseComponent.Accent1", "#0071BC"},
				{"BaseComponent.Accent2", "#FD751A" },
				{ "BaseComponent.Accent3", "#00AB97" },
				{ "BaseComponent.Accent4", "#FFCC07" },
				{ "BaseComponent.Accent5", "#99CC32" },
				{ "BaseComponent.Accent6", "#7c20c7" } };
			XElement dockingManager = resourceXml
				.Elements("ResourceThemeResource", "DisconnectedResourceOfTheme", "SerializableResource", "Theme",
					"Components").First();
			bool containsTealPlumKey = dockingManager
				.Elements("Item", "Key", "string").Values().Contains("BaseComponent.Accent1");

			if (!dockingManager.HasElements || !containsTealPlumKey)
			{
				foreach (KeyValuePair<string, string> component in components)
				{
					dockingManager.Add(
						new XElement("Item",
							new XElement("Key", new XElement("string", component.Key)),
							new XElement("Value", new XElement("string", component.Value))));
				}
			}
		}

		private static void InsertOldSageThemeDefault(XElement resourceXml)
		{
			// Does nothing unless the branding's default image package equals the value checked
			// here; after that it follows the same rule as InsertOldThemeDefault, with its own
			// colour set.
			if (StaticBrandingParameters.Instance.DefaultImagePackage == DefaultImagePackage.Sage)
			{
				var components = new Dictionary<string, string>()
				{
					{"BaseComponent.Accent1", "#00DC00"},
					{"BaseComponent.Accent2", "#003349" },
					{ "BaseComponent.Accent3", "#CE0058" },
					{ "BaseComponent.Accent4", "#63666A" },
					{ "BaseComponent.Accent5", "#8246af" },
					{ "BaseComponent.Accent6", "#004B87" } 
				};
				XElement dockingManager = resourceXml
					.Elements("ResourceThemeResource", "DisconnectedResourceOfTheme", "SerializableResource", "Theme",
						"Components").First();
				bool containsTealPlumKey = dockingManager
					.Elements("Item", "Key", "string").Values().Contains("BaseComponent.Accent1");

				if (!dockingManager.HasElements || !containsTealPlumKey)
				{
					foreach (KeyValuePair<string, string> component in components)
					{
						dockingManager.Add(
							new XElement("Item",
								new XElement("Key", new XElement("string", component.Key)),
								new XElement("Value", new XElement("string", component.Value))));
					}
				}
			}
		}

		#endregion

		#region Upgrade from 49 to 50

		public static void UpgradeXmlFrom49To50(XElement resourceXml)
		{
			// Filters are taken from AnalysisQuery, or from DrillThroughQuery when AnalysisQuery
			// has none. The connection is the first child of SerializedConnection and may be null.
			XElement filters = resourceXml.Element("AnalysisQuery", "Filters") ??
												resourceXml.Element("DrillThroughQuery", "Filters");
			XElement connection = resourceXml.Elements("SerializedConnection").Elements().FirstOrDefault();
			if (filters != null)
			{
				AddFiltersAsFilterCollection(resourceXml, filters, connection);
			}
		}

		/// <summary>
		/// Serializes a FilterCollection that has one filter set keyed by the connection. The old
		/// Filters element is renamed SetList and put in place of that empty set, and the new
		/// Filters element is appended to the resource root.
		/// </summary>
		private static void AddFiltersAsFilterCollection(XElement resourceXml, XElement filters, XElement connection)
		{
			var collection = new FilterCollection();
			collection.FilterSets.Add(ConnectionKey(connection), new SetList());
			XElement newFilters = collection.Serialize(new XmlSerializerNamespaces(), "Filters");
			filters.Name = "SetList";
			newFilters.Element("FilterSets", "Item", "Value", "SetList").ReplaceWith(filters);
			resourceXml.Add(newFilters);
		}

		/// <summary>
		/// A missing connection, or a missing child element, falls back to empty strings and an
		/// empty cube caption.
		/// </summary>
		private static ConnectionKey ConnectionKey(XElement connection) =>
			new ConnectionKey(
				connection?.ElementValue("DatabaseName") ?? string.Empty,
				connection?.ElementValue("DatabaseCaption") ?? string.Empty,
				connection?.ElementValue("CubeName") ?? string.Empty,
				connection?.Element("CubeCaption")?.Deserialize<LocalizableCubeString>() ?? new LocalizableCubeString(string.Empty));
		#endregion

		#region Upgrade From 50 to 51

		public static void UpgradeXmlFrom50To51(XElement resourceXml, IUpgradeMessageLogger upgradeMessageLogger)
		{
			// Groups every Guid element under the query, filters and slicer roots by its value,
			// and keeps only the values that appear more than once.
			var duplicatesGroup =
				new List<XElement>
				{
					resourceXml.Element("AnalysisQuery"),
					resourceXml.Element("DrillThroughQuery"),
					resourceXml.Element("Filters"),
					resourceXml.Element("SlicerResource")
				}
					.NotNull().SelectMany(e => e.XPathSelectElements(".//Guid")).GroupBy(e => e.Value)
					.Where(g => g.CountExceeds(1)).ToList();
			foreach (IGrouping<string, XElement> group in duplicatesGroup)
			{
				// The copy that is kept is the first one outside an opposite-axis snapshot, or the
				// first copy of all when every copy is inside one. Every other copy gets a fresh
				// GUID.
				XElement originalPart = group
					.Where(NotInOppositeAxisSnapshot).FirstOrDefault() ?? group.First();
				foreach (XElement element in group.Except(originalPart.Yield()))
				{
					element.SetValue(Guid.NewGuid().ToString());
				}
			}

			// Any SourceQueryPartId that matches a duplicated value now refers only to the kept
			// copy, so a message is logged.
			if (resourceXml.XPathSelectElements("//SourceQueryPartId")
				.Values().NotNullOrEmpty().Distinct().Intersect(duplicatesGroup.Select(g => g.Key)).Any())
			{
				upgradeMessageLogger.Log(new UpgradeMessage(CellSetResourceText.Upgrade_ReferencedDuplicateQueryParts));
			}
		}

		/// <summary>
		/// Climbs from the element to the root. It returns false as soon as any ancestor-or-self is
		/// an Item whose Key/string starts with "$OppositeAxis".
		/// </summary>
		private static bool NotInOppositeAxisSnapshot(XElement element)
		{
			if (element.Name.LocalName == "Item")
			{
				string key = element.Element("Key", "string")?.Value;
				if (key?.StartsWith("$OppositeAxis") == true)
				{
					return false;
				}
			}

			XElement parent = element.Parent;
			return parent == null || NotInOppositeAxisSnapshot(parent);
		}

		public static void DowngradeXmlFrom51To50(XElement resourceXml, IUpgradeMessageLogger logger)
		{
		}
		#endregion

		#region Theme Snapshot

		/// <summary>
		/// Adds entries only for keys whose current value reads as null; the component values that
		/// already exist are left alone.
		/// </summary>
		public static void SnapshotThemeComponents(XElement resourceXml, Dictionary<string, string> components)
		{
			var themeComponentElement = resourceXml.Element("ResourceThemeResource", "DisconnectedResourceOfTheme",
				"SerializableResource", "Theme", "Components");
			var themeComponentDictionary = themeComponentElement.Deserialize<SerializableDictionary<string, string>>();

			foreach (KeyValuePair<string, string> keyValuePair in components)
			{
				if (themeComponentDictionary[keyValuePair.Key] == null)
				{
					themeComponentDictionary[keyValuePair.Key] = keyValuePair.Value;
				}
			}

			themeComponentElement.ReplaceWith(
				themeComponentDictionary.Serialize(new XmlSerializerNamespaces(), "Components"));
		}

		#endregion
	}
}
