/*
 * Renders a gauge image of the KPI supplied at construction. Each Render call evaluates the KPI
 * again and draws the result with WebGauge at the requested width and height. It uses the theme
 * manager and passes the print image scaling factor separately from the size as the rendering
 * quality setting.
 */
namespace GarmeFen.Portal.Printing.Resources.Kpis
{
    using GarmeFen.Resources.Kpis.Gauges;
    using Portal.Controls.UserControls.ResourceControls.Kpis.Gauges;
    using Portal.Controls;
    using Portal.Models;
    using GarmeFen.Resources.Kpis;
    using GarmeFen.Resources.Themes;

    public class KpiPrintImageRenderer
        : IKpiImageRenderer
    {
        private readonly Kpi kpi;
        private readonly IThemeManager themeManager;

        public KpiPrintImageRenderer(Kpi kpi, IThemeManager themeManager)
        {
            this.kpi = kpi;
            this.themeManager = themeManager;
        }

        public KpiImage Render(int width, int height)
        {
            var options = new GaugeRenderingOptions(width, height) { QualityScaleFactor = PrintResolution.PrintImageScaling };
            return WebGauge.RenderImage(kpi.Evaluate(), themeManager, options);
        }
    }
}
