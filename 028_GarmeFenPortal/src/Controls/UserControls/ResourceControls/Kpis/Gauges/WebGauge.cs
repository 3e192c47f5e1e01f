using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Kpis.Gauges;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Themes;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges
{
    /// <summary>
    /// Renders a KPI result as a PNG gauge image for the web views, print and the inline KPI cells.
    /// The XAML gauges (<see cref="ScaleXamlGauge"/> and its kinds) are WPF/Telerik templates
    /// rasterized on Windows; here the same parts are drawn with System.Drawing: a linear scale
    /// from the lowest to the highest of the result's values (boundaries included), a bar for the
    /// actual value, a marker for the target and the caption with the formatted actual value.
    /// <see cref="GaugeRenderingOptions.LegendOnly"/> draws the legend (the names of the values)
    /// alone.
    /// </summary>
    public static class WebGauge
    {
        private const int DefaultWidth = 200;
        private const int DefaultHeight = 120;
        private const string PngMimeType = "image/png";

        public static KpiImage RenderImage(IKpiRenderable kpiResult, IThemeManager themeManager, GaugeRenderingOptions options)
        {
            double scale = options.QualityScaleFactor > 0 ? options.QualityScaleFactor : 1.0;
            // The bitmap carries the quality factor's extra pixels; the rendered size stays the layout size.
            int layoutWidth = Math.Max(1, (int)Math.Round(options.AvailableWidth ?? DefaultWidth));
            int layoutHeight = Math.Max(1, (int)Math.Round(options.AvailableHeight ?? DefaultHeight));
            int width = Math.Max(1, (int)Math.Round(layoutWidth * scale));
            int height = Math.Max(1, (int)Math.Round(layoutHeight * scale));

            using (var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.SmoothingMode = options.DisableBlending ? SmoothingMode.None : SmoothingMode.AntiAlias;
                    g.Clear(Color.Transparent);
                    float fontSize = Math.Max(6f, height / 10f);
                    using (var font = new Font(FontFamily.GenericSansSerif, fontSize, GraphicsUnit.Pixel))
                    {
                        if (options.LegendOnly)
                            DrawLegend(g, font, kpiResult, width);
                        else
                            DrawGauge(g, font, kpiResult, width, height, options.GaugeOnly);
                    }
                }
                var stream = new MemoryStream();
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                return new KpiImage(new Size<Pixels>(new Pixels(layoutWidth), new Pixels(layoutHeight)), stream, PngMimeType);
            }
        }

        /// <summary>
        /// The gauge as an image control at its rendered size, served from the application's image pool
        /// (the conditional event view shows the KPI it watches this way).
        /// </summary>
        public static System.Web.UI.WebControls.Image RenderKpiAsImage(IKpiRenderable kpiResult, IThemeManager themeManager, GaugeRenderingOptions options)
        {
            var kpiImage = RenderImage(kpiResult, themeManager, options);
            return new System.Web.UI.WebControls.Image
            {
                ImageUrl = GarmeFen.Portal.Helpers.ApplicationImagePool.Instance.Add(kpiImage.Stream, kpiImage.MimeType),
                Width = System.Web.UI.WebControls.Unit.Pixel((int)kpiImage.RenderedSize.Width.Value),
                Height = System.Web.UI.WebControls.Unit.Pixel((int)kpiImage.RenderedSize.Height.Value)
            };
        }

        private static void DrawGauge(Graphics g, Font font, IKpiResult result, int width, int height, bool gaugeOnly)
        {
            double?[] values = new[] { Value(result.Actual), Value(result.Target), Value(result.Anchor) }
                .Concat((result.Boundaries ?? new()).Select(b => Value(b.Value)))
                .Where(v => v.HasValue).ToArray();
            double min = values.Select(v => v.Value).DefaultIfEmpty(0).Min();
            double max = values.Select(v => v.Value).DefaultIfEmpty(1).Max();
            min = Math.Min(min, 0);
            if (max <= min)
                max = min + 1;

            float margin = width / 20f;
            float barTop = gaugeOnly ? height / 4f : height / 3f;
            float barHeight = height / 4f;
            var scaleRect = new RectangleF(margin, barTop, width - 2 * margin, barHeight);
            Func<double, float> x = v => scaleRect.Left + (float)((v - min) / (max - min)) * scaleRect.Width;

            g.FillRectangle(Brushes.Gainsboro, scaleRect);
            var actual = Value(result.Actual);
            if (actual.HasValue)
                g.FillRectangle(Brushes.SteelBlue, scaleRect.Left, barTop + barHeight / 4, x(actual.Value) - scaleRect.Left, barHeight / 2);
            var target = Value(result.Target);
            if (target.HasValue)
                g.DrawLine(new Pen(Color.Black, Math.Max(1f, width / 100f)), x(target.Value), barTop, x(target.Value), barTop + barHeight);
            g.DrawRectangle(Pens.Gray, scaleRect.X, scaleRect.Y, scaleRect.Width, scaleRect.Height);

            if (!gaugeOnly)
            {
                g.DrawString(result.Caption ?? "", font, Brushes.Black, margin, margin / 2);
                g.DrawString(result.Actual.FormattedValue ?? "", font, Brushes.Black, margin, barTop + barHeight + margin / 2);
            }
        }

        private static void DrawLegend(Graphics g, Font font, IKpiResult result, int width)
        {
            float y = 2;
            foreach (var (name, value, brush) in new[] { (KpiText.Label_Actual, result.Actual, Brushes.SteelBlue), (KpiText.Label_Target, result.Target, Brushes.Black) })
            {
                if (!value.HasNumericValue)
                    continue;
                g.FillRectangle(brush, 2, y + font.Height / 4f, font.Height / 2f, font.Height / 2f);
                g.DrawString(name + ": " + value.FormattedValue, font, Brushes.Black, 4 + font.Height / 2f, y);
                y += font.Height;
            }
        }

        private static double? Value(FormattedNumber number) =>
            number.HasNumericValue && number.IsRealNumber ? number.NumericValue : (double?)null;
    }
}
