/*
 * Holds the size limits and flags used to render a gauge. The public constructor takes the
 * available width and height, while DefaultOptions leaves both null; in every case the flags start
 * false and QualityScaleFactor starts at 1.0.
 */
#nullable enable
namespace GarmeFen.Resources.Kpis.Gauges
{
  public class GaugeRenderingOptions
  {
    private double _qualityScaleFactor = 1.0;

    private GaugeRenderingOptions()
    {
    }

    public GaugeRenderingOptions(double? availableWidth, double? availableHeight)
    {
      AvailableWidth = availableWidth;
      AvailableHeight = availableHeight;
      DisableBlending = false;
    }

    public static GaugeRenderingOptions DefaultOptions() => new GaugeRenderingOptions();

    public bool LegendOnly { get; set; }

    public double? AvailableWidth { get; set; }

    public double? AvailableHeight { get; set; }

    public double QualityScaleFactor
    {
      get => _qualityScaleFactor;
      set => _qualityScaleFactor = value;
    }

    public bool GaugeOnly { get; set; }

    public bool DisableBlending { get; set; }
  }
}
