using GarmeFen.Resources.Kpis;

namespace GarmeFen.Portal.Models;

/// <summary>
/// Client provided information about how the UI should get to the view area for the
/// <see cref="Kpi"/> resource type.
/// </summary>
public class KpiViewInfo : ResourceViewInfo<Kpi>
{
}
