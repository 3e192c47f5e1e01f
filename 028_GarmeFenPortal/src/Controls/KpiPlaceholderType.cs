/*
 * Six KPI placeholder kinds, with Filters first as value 0.
 */
namespace GarmeFen.Portal.Controls
{
  public enum KpiPlaceholderType
  {
    Filters,
    Boundaries,
    Actual,
    Target,
    Anchor,
    Others
  }
}
