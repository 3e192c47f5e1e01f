namespace GarmeFen.Portal.OptionItemTypes.Gauge;

/// <summary>
/// KPI option marker (RibbonItem.Name = typeof(marker)) named by KpiOptionProvider and KpiViewOptionProvider.
/// </summary>
public class ToggleAnchorPlaceholder;
