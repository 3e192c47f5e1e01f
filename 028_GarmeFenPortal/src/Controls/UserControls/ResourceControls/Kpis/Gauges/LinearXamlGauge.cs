/*
 * Builds a linear KPI gauge from a XAML string whose value indicators are a bar and markers. The
 * constructor loads the markup and finds the named parts by name in the logical tree: the
 * container, linear scale, gauge, legend and numeric readout. It stores them in the inherited
 * members before sizing. The actual value becomes a styled LinearBar with a coloured Label as its
 * legend entry. Target and additional values both go through AddMarker and differ only in the
 * style resource they use. CleanUp restores the 150 by 400 default size before the base cleanup
 * runs.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.Gauges;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Kpis.Gauges;
using Pelvazo.Colors;
using Pelvazo.Xaml;
using Label = System.Windows.Controls.Label;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges
{
    public class LinearXamlGauge : ScaleXamlGauge
    {
        #region Static/Const Members

        protected const string LinearScaleName = "linearScale";
        protected const string GaugeName = "radGuage1";

        protected const string TargetMarkerStyleName = "TargetMarkerStyle";
        protected const string AdditionalMarkerStyleName = "AdditionalMarkerStyle";
        protected const string LinearBarStyleName = "NewLinearBarStyle";
        protected const string TargetIndicatorColorName = "TargetIndicatorColor";

        public const int DefaultWidth = 150;
        public const int DefaultHeight = 400;
        /// <summary>
        /// The double cast keeps the division from being done in integers, so 150/400 gives 0.375
        /// rather than 0.
        /// </summary>
        public const double AspectRatio = DefaultWidth/(double) DefaultHeight;

        #endregion

        #region Constructors

        public LinearXamlGauge(string xaml)
        {
            GaugeXaml = Rasterizer.LoadXaml(xaml);
            // FindLogicalNode returns null when no element has the name, so a markup file missing
            // a part leaves that member null instead of failing here.
            Container = (Panel)LogicalTreeHelper.FindLogicalNode(GaugeXaml, ContainerName);
            Scale = (ScaleBase)LogicalTreeHelper.FindLogicalNode(GaugeXaml, LinearScaleName);
            Gauge = (Telerik.Windows.Controls.RadGauge)LogicalTreeHelper.FindLogicalNode(GaugeXaml, GaugeName);
            Legend = (Panel)LogicalTreeHelper.FindLogicalNode(GaugeXaml, LegendName);
            Numeric = (NumericIndicator)LogicalTreeHelper.FindLogicalNode(GaugeXaml, NumericIndicatorName);

            // Sizing comes last so the default size is applied once the parts are in place.
            SetDefaultSize();
        }

        #endregion

        #region Public Methods

        public override GaugeType GaugeType
        {
            get { return GaugeType.Linear; }
        }

        #endregion

        #region Protected Methods

        protected override void CleanUp()
        {
            // The size is reset before the base cleanup, so the gauge is back at 150 by 400 when
            // the base class finishes.
            SetDefaultSize();
            base.CleanUp();
        }

        private void SetDefaultSize()
        {
            DefaultSize = new Size
                          {
                              Height = DefaultHeight,
                              Width = DefaultWidth
                          };

            Size = DefaultSize;
        }

        protected override RangeBase NewRange()
        {
            return new LinearRange();
        }

        protected override void AddActualIndicator(string name, double value, Color color, string format)
        {
            // The on-gauge bar uses the value ReturnBoundaryValue derives from the scale's Min and
            // Max, while the legend text keeps the raw value passed in.
            var gaugeValue = ReturnBoundaryValue(Scale.Min, Scale.Max, value);
            // This label is the legend swatch for the actual value, filled with the same colour as
            // the bar.
            var label = new Label {Background = XamlGauge.GetSolidBrush(color), Margin = new Thickness(12)};
            AddIndicatorToGauge(CreateLinearBar(gaugeValue, color, LinearBarStyleName), label, name, value, false, format, true);
            // The actual value's colour is also published under the TargetIndicatorColor key, so
            // markup that binds to that resource follows whatever colour was last added here.
            Container.Resources[TargetIndicatorColorName] = XamlGauge.GetSolidBrush(color);
        }

        protected override void AddTargetIndicator(string name, double value, Color color, string format)
        {
            AddMarker(name, value, color, TargetMarkerStyleName, format, true);
        }

        protected override void AddAdditionalIndicator(string name, double value, Color color, string format)
        {
            // The five-argument overload with onTop set to true.
            AddAdditionalIndicator(name, value, color, format, true);
        }

        protected override void AddAdditionalIndicator(string name, double value, Color color, string format, bool onTop)
        {
            AddMarker(name, value, color, AdditionalMarkerStyleName, format, onTop);
        }

        private void AddMarker(string name, double value, Color color, string style, string format, bool onTop)
        {
            var gaugeValue = ReturnBoundaryValue(Scale.Min, Scale.Max, value);
            // Two markers are made from one style: the gauge copy sits at the derived gauge value
            // and the legend copy carries the raw value.
            AddIndicatorToGauge(CreateMarker(gaugeValue, color, style), CreateMarker(value, color, style), name, value, true, format, onTop);
        }

        private LinearBar CreateLinearBar(double value, Color color, string styleName)
        {
            var linearBar = new LinearBar
                            {
                                Value = value,
                                Background = XamlGauge.GetSolidBrush(color)
                            };

            // The ResourceDictionary indexer yields null for a missing key, so without the named
            // style the bar keeps its default look with only Value and Background set.
            var style = (Style) GaugeXaml.Resources[styleName];
            if (style != null)
            {
                linearBar.Style = style;
            }

            return linearBar;
        }

        #endregion
    }
}
