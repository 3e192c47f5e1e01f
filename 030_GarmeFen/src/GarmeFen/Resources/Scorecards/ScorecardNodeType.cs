/*
 * Three scorecard node kinds, valued 0 to 2: group, KPI, KPI slice.
 */
namespace GarmeFen.Resources.Scorecards
{
  public enum ScorecardNodeType
  {
    Group,
    Kpi,
    KpiSlice
  }
}
