/*
 * Describes one node of an evaluated scorecard tree. It holds the node's formatted figures, value
 * history, status icons and theme, plus flags for the node's kind and validity. It also gives
 * access to the node's KPI, its link and its filter providers.
 */
using System.Drawing;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Kpis;
using Pelvazo.Collections.Trees;
using Pelvazo.Olap;
using Pelvazo.Query.Filters;

namespace GarmeFen.Resources.Scorecards
{
  public interface IScorecardResultNode : ITreeNode<IScorecardResultNode>
  {
    Guid Id { get; }
    string Name { get; }
    FormattedNumber Actual { get; }
    FormattedNumber Target { get; }
    FormattedNumber Anchor { get; }
    FormattedNumber Variance { get; }
    FormattedNumber Previous { get; }
    FormattedNumber Trend { get; }
    FormattedNumber RollupValue { get; }
    StatusIconSet StatusIcons { get; }
    /// <summary>
    /// History entries are nullable doubles, so a point without a value appears as null.
    /// </summary>
    IEnumerable<double?> History { get; }
    bool LessIsBetter { get; }
    ITheme Theme { get; }
    Kpi GetKpi();
    bool IsThemeable { get; }
    /// <summary>
    /// Takes the worst and best colors and returns a nullable Color, so callers must handle a null
    /// result.
    /// </summary>
    Color? StatusColor(Color worstColor, Color bestColor);
    IResourceReference Link { get; }
    bool IsValid { get; }
    bool IsKpi { get; }
    bool IsGroup { get; }
    bool IsGroupWithKpiRollup { get; }
    bool IsTrendValid { get; }
    IEnumerable<IFilterProvider> GetFilterProviders();
    IScorecardResultNode LinkNode { get; }
    bool IsRollupHidden { get; }

  }
}
