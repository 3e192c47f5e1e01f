/*
 * Wraps one node of a scorecard item tree as a result node. Its numbers come from the KPI result
 * cached on the node value, and its kind (KPI, group, dimension slice or rollup group) comes from
 * tree-node helpers. It computes a status color by placing a value among boundary limits and
 * spreading colors between a worst and a best color. It takes the theme, icon set and link from
 * the node or its parent. Children and the link node are wrapped on demand, so each access creates
 * new wrapper objects.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Kpis;
using System;
using System.Collections;
using System.Diagnostics.Contracts;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.ReportingServicesReports;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections.Trees;
using Pelvazo.Mdx;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Query;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.Scorecards
{
    internal class ScorecardResultNode : IScorecardResultNode
    {
        public ScorecardResultNode(NTreeNode<ScorecardItemNodeInfo> node)
        {
            _node = node;
            // Fixed limits that split the range 0 to 1 into three equal bands; they are used for
            // nodes colored by a plain rollup value.
            _rollupBoundaryLimits = new List<double> {0, 1.0/3.0, 2.0/3.0, 1};
        }

        /// <summary>
        /// KPI nodes and groups with a KPI rollup are valid when the node itself is a valid KPI. A
        /// dimension slice needs a parent that is a valid KPI. Any other node is valid only if it
        /// is a group.
        /// </summary>
        public bool IsValid =>
            IsKpi || IsGroupWithKpiRollup
                ? _node.IsValidKpi()
                : IsDimensionKpiSlice
                    ? _node.Parent != null && _node.Parent.IsValidKpi()
                    : IsGroup;

        public bool IsKpi => _node.IsKpi();
        public bool IsGroup => _node.IsGroup();
        public bool IsDimensionKpiSlice => _node.IsDimensionKpiSlice();
        public bool IsGroupWithKpiRollup => _node.IsGroupWithKpiRollup();

        public IEnumerable<IScorecardResultNode> Children => _node.Children.Select(c => new ScorecardResultNode(c));

        public Kpi GetKpi()
        {
            return _node.GetKpi();
        }

        public Guid Id => _node.NodeValue.Id;
        public GarmeFen.Core.Resources.IResourceReference Link => _node.NodeValue.Appearance.DrillThroughLink;
        public string Name => _node.GetCaption();
        public FormattedNumber Actual => Result.Actual;
        public FormattedNumber Target => Result.Target;
        public FormattedNumber Anchor => Result.Anchor;
        public FormattedNumber Variance => Result.Variance;
        public FormattedNumber Previous => Result.Previous;
        public FormattedNumber Trend => Result.Trend;
        public FormattedNumber RollupValue => Result.RollupValue;

        /// <summary>
        /// Falls back to the default status icon set when the node has none.
        /// </summary>
        public StatusIconSet StatusIcons => _node.GetStatusIconSet() ?? StatusIconSet.DefaultStatusIcons.ResourceForRead;

        public bool IsTrendValid => !Result.InvalidAnchor;
        public IEnumerable<double?> History => Result.History;
        /// <summary>
        /// False when the node has no KPI.
        /// </summary>
        public bool LessIsBetter => _node.GetKpi()?.LessIsBetter ?? false;

        private NTreeNode<ScorecardItemNodeInfo> _node;
        private readonly List<double> _rollupBoundaryLimits;

        private IKpiResult Result
        {
            get { return _node.NodeValue.CachedKpiResult; }
        }

        /// <summary>
        /// KPI, slice and KPI-rollup nodes are colored by comparing Actual with the result's
        /// boundaries. Other nodes compare RollupValue with the three fixed bands. Example: a
        /// RollupValue of 0.5 against limits 0, 1/3, 2/3, 1 falls in the middle band and gets the
        /// middle color.
        /// </summary>
        public Color? StatusColor(Color worstColor, Color bestColor)
        {
            return (IsKpi ||
                    IsDimensionKpiSlice ||
                    IsGroupWithKpiRollup)
                ? StatusColor(worstColor, bestColor, GetBoundaryLimits(), Actual)
                : StatusColor(worstColor, bestColor, _rollupBoundaryLimits, Result.RollupValue);
        }

        /// <summary>
        /// Keeps only boundaries whose values are real numbers, in the order the result gives them.
        /// </summary>
        private List<double> GetBoundaryLimits()
        {
            return Result.Boundaries.Where(n => n.Value.IsRealNumber).Select(n => n.Value.NumericValue).ToList();
        }

        /// <summary>
        /// Returns null when there are fewer than two limits or the value is not a real number.
        /// With n limits it makes n-1 colors, reversed when less is better, and returns the color
        /// of the first band whose upper limit is greater than the value. The lowest limit is never
        /// compared, so values below it get the first color, and values at or above the top limit
        /// get the last color.
        /// </summary>
        private Color? StatusColor(Color worstColor, Color bestColor, List<double> boundaryLimits, FormattedNumber value)
        {
            if (boundaryLimits.Count < 2 || !value.IsRealNumber)
                return null;

            var statusColors = Pelvazo.Old.Metrics.ColorHandler.GetColorsBetween(worstColor, bestColor,
                                                                     boundaryLimits.Count - 1).ToList();

            if (LessIsBetter) statusColors.Reverse();

            for (int i = 0; i < statusColors.Count; i++)
            {
                if (value < boundaryLimits[i + 1])
                    return statusColors[i];
            }

            return statusColors.Last();
        }

        public ITheme Theme
        {
            get
            {
                // Non-themeable nodes get the empty theme; a dimension slice uses its parent's KPI
                // theme.
                if (!IsThemeable)
                    return GarmeFen.Resources.Themes.Theme.Empty;
                var kpiReference = (IsDimensionKpiSlice ? _node.Parent.GetKpi() : _node.GetKpi());
                Contract.Assume(kpiReference != null, "IsThemeable should ensure this won't be null.");
                return kpiReference.LocalTheme;
            }
        }

        public bool IsThemeable => IsKpi || IsDimensionKpiSlice || IsGroupWithKpiRollup;

        public IEnumerable<IFilterProvider> GetFilterProviders()
        {
            return _node.GetFilterProviders().AsEnumerable();
        }

        public IScorecardResultNode LinkNode => new ScorecardResultNode(_node.GetLinkNode());

        public bool IsRollupHidden => _node.IsGroup() && !_node.NodeValue.Appearance.ShowValues;
    }
}
