/*
 * Extension methods that read and adjust scorecard tree nodes: they classify a node as group, KPI
 * or dimension slice, find the KPI, rollup type, status icons, caption and drill link that apply
 * to it, list the connections its KPIs use, clear cached results, and assemble the filter
 * providers used to query it. Several lookups climb toward the root when a node has nothing of its
 * own: a slice takes its KPI from its parent, status icons are inherited from the nearest ancestor
 * that has them, and a slice without its own link drills from its parent.
 */
using GarmeFen.Resources.Themes;
using System.Linq;
using System.Collections.Generic;
using System;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Kpis;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.DomGenerators.KPI;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Attributes;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Resources.Scorecards
{

    public static class ScorecardNodeExtensions
    {
        // Traverses the target tree to find where the target StatusIconSet comes from
        public static StatusIconSet GetStatusIconSet(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            StatusIconSet iconSet = null;
            // Walks from this node toward the root and stops at the first node whose StatusIcons
            // reference yields a set; if none does, the root is checked last and null is returned.
            // For example, a KPI without icons under a group with set S returns S.
            do
            {
                var iconSetRef = node.NodeValue.StatusIcons;
                if (iconSetRef != null)
                {
                    iconSet = iconSetRef.ResourceForWrite;
                }
                if (node.IsRoot)
                {
                    break;
                }
                node = node.Parent;
            } while (iconSet == null);
            return iconSet;
        }

        public static IEnumerable<ICubeConnectionInfo> GetAccessibleConnections(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            // ToList takes a snapshot, so callers enumerating the result more than once do not
            // repeat the tree scan.
            return node.GetConnections().Accessible().ToList();
        }

        public static IEnumerable<ICubeConnectionInfo> GetConnections(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            // Only KPI nodes and groups rolling up to a KPI contribute; GetKpiSafe turns a KPI
            // that fails to resolve into null, which NotNull then drops, so one broken reference
            // does not stop the whole list.
            return NTree<ScorecardItemNodeInfo>.ScanPreOrder(node).NotNull().Where(n => n.IsKpi() || n.IsGroupWithKpiRollup()).Select(GetKpiSafe).NotNull().GetAllConnections().ToList();
        }

        public static bool IsDimensionKpiSlice(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            return node.NodeValue.IsDimensionKpiSlice();
        }

        private static bool IsDimensionKpiSlice(this ScorecardItemNodeInfo nodeInfo)
        {
            return nodeInfo.NodeType == ScorecardNodeType.KpiSlice;
        }

        public static bool IsKpi(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            return node.NodeValue.IsKpi();
        }
        public static bool IsKpi(this ScorecardItemNodeInfo nodeInfo)
        {
            return nodeInfo.NodeType == ScorecardNodeType.Kpi;
        }

        public static bool IsGroup(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            return node.NodeValue.IsGroup();
        }

        private static bool IsGroup(this ScorecardItemNodeInfo nodeInfo)
        {
            return nodeInfo.NodeType == ScorecardNodeType.Group;
        }

        public static ScorecardRollupType GetRollupType(this NTreeNode<ScorecardItemNodeInfo> node, CompositeKpi scorecard)
        {
            // The item's own rollup type takes precedence; when it is null (never set, cleared, or
            // its KPI gone) the scorecard-wide rollup type applies.
            return node.NodeValue.RollupType ?? scorecard.RollupType;
        }

        public static bool IsGroupWithKpiRollup(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            return node.NodeValue.IsGroupWithKpiRollup();
        }

        private static bool IsGroupWithKpiRollup(this ScorecardItemNodeInfo nodeInfo)
        {
            // Goes through the RollupType getter, so a group whose rollup KPI no longer exists
            // loses that rollup and is no longer treated as a KPI group.
            return nodeInfo.IsGroup() && nodeInfo.RollupType == ScorecardRollupType.Kpi;
        }

        public static string GetRollupString(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            // Needs an evaluated result on the node; the value is formatted with four decimals in
            // the current formatting culture, so 0.5 becomes 0.5000 with a dot or comma as that
            // culture dictates.
            return node.NodeValue.CachedKpiResult.RollupValue.NumericValue.ToString("F04", CurrentCultures.Formatting);
        }

        public static bool UsesWeightedRollups(this CompositeKpi scorecard)
        {
            // True when any node, after falling back to the scorecard default, uses
            // WeightedAverage.
            return scorecard.ItemTree.PreOrder.Any(n => n.GetRollupType(scorecard) == ScorecardRollupType.WeightedAverage);
        }

        public static IEnumerable<Kpi> AllKpis(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            // Only nodes of type Kpi are included, not groups with a KPI rollup or slices, and
            // unlike GetConnections an exception from resolving a KPI is not caught here.
            return NTree<ScorecardItemNodeInfo>.ScanPreOrder(node).Where(IsKpi).Select(GetKpi);
        }

        // Return this node if it represents the point in the tree where the TAS user should drill to a KPI
        // i.e. if this node is not a dimension slice or if this node is a slice with its own link, return it, otherwise, return the parent
        public static NTreeNode<ScorecardItemNodeInfo> GetLinkNode(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            // A slice without its own link returns its parent; every other node returns itself.
            return node.IsDimensionKpiSlice() && !node.ContainsOwnLink() ? node.Parent : node;
        }

        public static bool ContainsOwnLink(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            return node.NodeValue.Appearance.DrillThroughLink != null;
        }

        public static void ClearNodeResults(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            // Only runtime caches are cleared, so the next evaluation recomputes them; the
            // persisted settings stay unchanged.
            node.NodeValue.LastError = null;
            node.NodeValue.CachedKpiResult = null;
            node.NodeValue.CachedThemeManager = null; // Will refresh on next evaluation
        }

        public static void RefreshKpi(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            node.NodeValue.Resource.RefreshFromPersistence();
        }

        public static string GetCaption(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            // Prefers the item's own caption; otherwise it uses the KPI's name when the KPI
            // exists, and an empty string when it does not.
            return node.NodeValue.Appearance.Caption != null ? node.NodeValue.Appearance.Caption.Value : (node.NodeValue.Resource.ResourceExists ? node.NodeValue.Resource.Name?.Value : string.Empty);
        }

        public static void SetCaption(this NTreeNode<ScorecardItemNodeInfo> node, string localizedValue)
        {
            // The caption object is created on the first set, and later calls overwrite its value
            // in place.
            if (node.NodeValue.Appearance.Caption == null)
            {
                node.NodeValue.Appearance.Caption = new LocalizableString();
            }
            node.NodeValue.Appearance.Caption.Value = localizedValue;
        }

        public static bool IsValidKpi(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            // A node counts as valid only when it has item info, no recorded error and a KPI
            // reference that exists.
            return node.NodeValue != null && node.NodeValue.LastError == null && node.NodeValue.Resource != null && node.NodeValue.Resource.ResourceExists;
        }

        public static Kpi GetKpi(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            // Groups without a KPI rollup give null, and a slice defers to its parent, so the KPI
            // comes from the nearest KPI ancestor.
            if (node.IsKpi() || node.IsGroupWithKpiRollup())
            {
                return node.NodeValue.Resource.ResourceForWrite;
            }
            else if (node.IsDimensionKpiSlice())
            {
                return node.Parent.GetKpi();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This overload cannot reach a parent, so it returns null for slices, where the node
        /// version would resolve the parent's KPI.
        /// </summary>
        public static Kpi GetKpi(this ScorecardItemNodeInfo nodeInfo)
        {
            if (nodeInfo.IsKpi() || nodeInfo.IsGroupWithKpiRollup())
            {
                return nodeInfo.Resource.ResourceForWrite;
            }
            return null;
        }

        public static Kpi GetKpiSafe(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            // Any exception raised while resolving the KPI is swallowed and reported as null.
            try
            {
                return node.GetKpi();
            }
            catch {}
            return null;
        }

        public static IEnumerable<IFilterProvider> GetFilterProviders(this NTreeNode<ScorecardItemNodeInfo> node)
        {
            var filters = new List<IFilterProvider>();
            // A KPI node contributes its own item filters first, then its layer sets as a set-list
            // filter on the KPI's connection.
            if (node.IsKpi())
            {
                var kpi = node.GetKpi();
                filters.Add(node.NodeValue);                
                // Layer sets are clamped by KpiDomGenerator before becoming a filter, and nothing
                // is added when there are none.
                if (node.NodeValue.LayerSets.Sets.Any())
                { 
                    // KPI's don't have a "Layers" field. Instead, transform the layers to a set list
                    filters.Add(new SetListFilterProvider(new SetList(KpiDomGenerator.ClampLayers(node.NodeValue.LayerSets)), kpi.Connection));
                }
            }
            else if (node.IsDimensionKpiSlice())
            {
                var slice = node.GetKpi();
                // The stored tuple is split on '|' into its parts, so a value such as a|b|c gives
                // a tuple built from three parts.
                var tuple = new Pelvazo.Query.QueryParts.Tuple(node.NodeValue.AssociatedTuple.Split("|")); // nodeValue.AssociatedTuple is the serialized tuple for this slice
                tuple.Name = new LocalizableString(node.GetCaption()); // Since we looking on the UI, we want the caption as translated for the current user
                // Dimensionality is computed against the slice KPI's connection and query before
                // the tuple is wrapped in a set.
                MdxQuery.CalculateDimensionality(tuple, slice.Connection, slice.Query);
                filters.Add(new SetListFilterProvider(new SetList(new SetComponentContainerSet(tuple)), slice.Connection));
                // After this insert, a slice's providers are in the order parent item, tuple set,
                // slice item.
                filters.Insert(0, node.Parent.NodeValue);  // Add the parent's filters as the first provider so that the tuple and our local definitions take precedence
                filters.Add(node.NodeValue);
            }
            else
            {
                // Groups and any other node types contribute only their own item as a filter
                // provider.
                filters.Add(node.NodeValue);
            }
            return filters;
        }
    }
}
