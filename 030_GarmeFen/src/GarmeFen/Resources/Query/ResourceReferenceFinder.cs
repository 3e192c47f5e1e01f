/*
 * Collects the calculated members referred to by appearance settings, chart selections,
 * tuple-keyed dictionaries, tuple lists, member chains, partial tuple trees and date range slice
 * groups, and returns them as resource references. Each overload flattens its input to a sequence
 * of members and passes it to CalcMemberReferences. That method keeps only calculated-member
 * instances and yields the calculated member each one points at. The settings overloads join the
 * results of their parts with Concat. Results are deferred LINQ sequences, except the empty array
 * returned for a null tree, so the source collections are read only when the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.Query
{
    public static class ResourceReferenceFinder
    {
        #region Pivot Table Appearance Settings

        public static IEnumerable<IResourceReference> GetResourceReferences(this PivotTableAppearanceSettings settings)
        {
            // Cell, header and row/column styles are concatenated without removing duplicates, so
            // a calculated member used in two style groups appears twice.
            return settings.CellStyles.GetResourceReferences()
                .Concat(settings.HeaderStyles.GetResourceReferences())
                .Concat(settings.RowAndColumnStyles.GetResourceReferences());
        }

        #endregion

        #region Chart Appearance Settings

        public static IEnumerable<IResourceReference> GetResourceReferences(this ChartAppearanceSettings settings)
        {
            return settings.Series.Series.GetResourceReferences()
                .Concat(settings.Points.Points.GetResourceReferences())
                .Concat(settings.SelectedData.GetResourceReferences());
        }

        #endregion

        #region CubeDimensionPositionDictionary

        public static IEnumerable<IResourceReference> GetResourceReferences<TValue>(this IDictionary<IPelvazoMember, TValue> dictionary)
        {
            return dictionary.Keys.CalcMemberReferences();
        }

        #endregion

        #region CellAddressDictionary

        public static IEnumerable<IResourceReference> GetResourceReferences<TValue>(this IDictionary<CellAddress, TValue> dictionary)
        {
            // Every member of every cell address is checked; for example, two addresses of three
            // members each feed six members, and only the calculated ones among them come out.
            return dictionary.Keys.SelectMany(cellAddress => cellAddress.Members).CalcMemberReferences();
        }

        #endregion

        #region NodeAddressDictionary

        private static IEnumerable<IResourceReference> GetResourceReferences<TValue>(this IDictionary<NodeAddress, TValue> dictionary)
        {
            return dictionary.Keys.SelectMany(nodeAddress => nodeAddress.Tuple.Members).CalcMemberReferences();
        }

        #endregion

        #region ChartSelections

        private static IEnumerable<IResourceReference> GetResourceReferences(this ChartSelections chartSelections)
        {
            // Major and minor nodes contribute their members, and each selected cell contributes
            // the members of its cell tuple and of both node tuples, so one cell can add the same
            // calculated member up to three times.
            return chartSelections.MajorNodes.SelectMany(n => n.Members)
                                 .Concat(chartSelections.MinorNodes.SelectMany(n => n.Members))
                                 .Concat(chartSelections.Cells.SelectMany(c => c.CellTuple.Members))
                                 .Concat(chartSelections.Cells.SelectMany(c => c.NodeTuple1.Members))
                                 .Concat(chartSelections.Cells.SelectMany(c => c.NodeTuple2.Members))
                                 .CalcMemberReferences();
        }

        #endregion

        #region TupleDictionary

        private static IEnumerable<IResourceReference> GetResourceReferences<TValue>(this IDictionary<IPelvazoTuple, TValue> dictionary)
        {
            return dictionary.Keys.SelectMany(tuple => tuple.Members).CalcMemberReferences();
        }

        #endregion

        #region TupleDictionary

        public static IEnumerable<IResourceReference> GetResourceReferences<TValue>(this IDictionary<PelvazoTuple, TValue> dictionary)
        {
            return dictionary.Keys.SelectMany(tuple => tuple.Members).CalcMemberReferences();
        }

        #endregion

        #region PelvazoTupleList

        public static IEnumerable<IResourceReference> GetResourceReferences(this IEnumerable<PelvazoTuple> tuples)
        {
            return tuples.SelectMany(tuple => tuple.Members).CalcMemberReferences();
        }

        #endregion

        #region HashSet<MemberChain>

        public static IEnumerable<IResourceReference> GetResourceReferences(this HashSet<MemberChain> hashSet)
        {
            return hashSet.SelectMany(memberChain => memberChain.Members).CalcMemberReferences();
        }

        #endregion

        #region TupleValueList

        public static IEnumerable<IResourceReference> GetResourceReferences<TValue>(this IList<SerializableKeyValuePair<PelvazoTuple, TValue>> keyValuePairs)
        {
            return keyValuePairs.SelectMany(pair => pair.Key.Members).CalcMemberReferences();
        }

        #endregion

        #region PartialTupleTree

        public static IEnumerable<IResourceReference> GetResourceReferences(this NTree<PartialTupleTreeNodeInfo> partialTupleTree)
        {
            // A null tree yields an empty result instead of failing; this is the only overload
            // here that checks its input for null.
            if (partialTupleTree == null)
                return Array.Empty<IResourceReference>();
            else
            {
                // Pre-order traversal visits every node, and nodes without a member are skipped
                // before their member is read.
                return partialTupleTree.PreOrder.Where(node => node.HasMember()).Select(node => node.NodeValue.Member)
                    .CalcMemberReferences();
            }
        }

        #endregion

        #region DateRangeSliceGroup

        /// <summary>
        /// Declared without this, so it is called as an ordinary static method; both the start and
        /// the end member are checked.
        /// </summary>
        public static IEnumerable<IResourceReference> GetResourceReferences(DateRangeSliceGroup dateRangeSliceGroup)
        {
            return new[]
            {
                dateRangeSliceGroup.FromDate,
                dateRangeSliceGroup.ToDate,
            }.CalcMemberReferences();
        }

        #endregion

        #region PelvazoMemberEnumeration

        /// <summary>
        /// Members that are not calculated-member instances are dropped, so an input of only
        /// regular members returns an empty sequence; duplicates are kept.
        /// </summary>
        public static IEnumerable<IResourceReference> CalcMemberReferences(this IEnumerable<IPelvazoMember> pelvazoMembers)
        {
            return pelvazoMembers.OfType<PelvazoCalculatedMemberInstanceMember>().Select(m => m.CalculatedMember);
        }

        #endregion

    }
}
