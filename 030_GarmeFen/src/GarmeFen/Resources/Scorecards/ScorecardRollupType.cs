/*
 * Scorecard rollup modes, with captions localized through ScorecardText.
 */
using Pelvazo.Localization;

namespace GarmeFen.Resources.Scorecards
{
  [LocalizableEnum(typeof(ScorecardText))]
  public enum ScorecardRollupType
  {
    WeightedAverage,
    PercolateIssues,
    Kpi
  }
}
