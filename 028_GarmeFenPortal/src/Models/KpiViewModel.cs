using GarmeFen.Resources;

namespace GarmeFen.Portal.Models;

/// <summary>
/// Model for knockout view-model
/// </summary>
public class KpiViewModel : ResourceViewModel
{
    /// <inheritdoc/>
    public string TitleHtml;
    
    /// <summary>
    /// The ideal aspect ratio of the gauge. Calculated as width/height. Use this to size the canvas.
    /// </summary>
    public double GaugeAspectRatio;

    /// <summary>
    /// Should slicers be shown inline with the view? This is true if the resource has any entry components, AND
    /// it has a ShowSlicersInline property set to true.
    /// </summary>
    public bool ShowSlicersInline;

    /// <summary>
    /// Read from the theme's gauge legend placement component and converted to the enum by the
    /// builder.
    /// </summary>
    public LegendPlacement LegendPlacement;

    public bool GaugeSupportsLegend;

    /// <summary>
    /// Minimum width and height come from the gauge info for the KPI, so the client can avoid
    /// sizing the gauge below readable bounds.
    /// </summary>
    public double MinimumReadableGaugeWidth;

    public double MinimumReadableGaugeHeight;

    /// <summary>
    /// Evaluated from a theme component reference, so this is the resolved color value and not the
    /// reference itself.
    /// </summary>
    public string GaugeBackgroundColor;

    public KpiViewModel(string viewStateKey) : base(viewStateKey)
    {
    }
}
