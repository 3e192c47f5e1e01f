/*
 * Defines the gauge contract with linear and numeric specializations, plus the enums for gauge
 * kind and numeric display style. A gauge reports its GaugeType, takes KPI data through
 * ConfigurePins and Configure, and returns a KpiImage from Render.
 */
using System;
using System.Drawing;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Resources.Kpis.Gauges
{
    public enum NumericStyle
    {
        Digital7Segment,
        Digital14Segment
    }

    /// <summary>
    /// Adds read-write label, tick period, range and font-size settings to the base gauge.
    /// </summary>
    public interface ILinearGauge : IPelvazoGauge
    {
        bool ShowLabels { get; set; }
        Color LabelColor { get; set; }
        double MajorTickPeriod { get; set; }
        double MinorTickPeriod { get; set; }
        double LabelPeriod { get; set; }
        double Maximum { get; set; }
        double Minimum { get; set; }
        float FontSize { get; set; }
    }

    /// <summary>
    /// Adds a digit count, a segment style and the digit and dimmed-LED colours.
    /// </summary>
    public interface INumericGauge : IPelvazoGauge
    {
        int Digits { get; set; }
        NumericStyle IndicatorStyle { get; set; }
        Color DigitColor { get; set; }
        Color LedDimColor { get; set; }
    }

    public interface IPelvazoGauge
    {
        GaugeType GaugeType { get; }

        void ConfigurePins(IKpiRenderable kpiData, string format);
        void Configure(IKpiRenderable kpiData, IThemeManager themeManager, GaugeRenderingOptions renderOptions);
        KpiImage Render();
        bool CanDisplayLegend();
        double MinimumSizeRatio();
    }

    /// <summary>
    /// Values are the implicit positions: Linear 0, Numeric 1, Radial 2.
    /// </summary>
    [Serializable]
    public enum GaugeType
    {
        Linear,
        Numeric,
        Radial
    }
}
