/*
 * Builds a round KPI gauge from a XAML string, using needles and a marker as its value indicators.
 * It finds its parts by name the same way the linear gauge does, but looks for the radial scale.
 * The default size is half of the container's NativeSize resource, or 400 by 400 when that
 * resource is absent. Actual and additional values are needles, and the gauge copy and legend copy
 * each use their own style. The target is a marker added straight to the scale's Indicators and
 * listed in the legend through AddToLegend. The gauge reports that it can show a legend.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.Gauges;
using GarmeFen.Resources.Kpis.Gauges;
using Pelvazo.Xaml;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges
{
    public class RadialXamlGauge : ScaleXamlGauge
    {
        #region Statics/Consts

        protected const string NativeSizeName = "NativeSize";
        protected const string RadialScaleName = "radialScale";
        protected const string GaugeName = "radGuage1";
        protected const string NeedleStyleName = "NewNeedleStyle";
        protected const string NeedleLegendStyleName = "NewNeedleLegendStyle";
        protected const string AdditionalNeedleStyleName = "AdditionalNeedleStyle";
        protected const string AdditionalNeedleLegendStyleName = "AdditionalNeedleLegendStyle";

        /// <summary>
        /// A radial gauge is laid out square.
        /// </summary>
        public const double AspectRatio = 1.0;

        #endregion

        #region Constructors

        public RadialXamlGauge(string xaml)
        {
            GaugeXaml = Rasterizer.LoadXaml(xaml);
            Container = (Panel)LogicalTreeHelper.FindLogicalNode(GaugeXaml, ContainerName);
            Scale = (ScaleBase)LogicalTreeHelper.FindLogicalNode(GaugeXaml, RadialScaleName);
            Gauge = (Telerik.Windows.Controls.RadGauge)LogicalTreeHelper.FindLogicalNode(GaugeXaml, GaugeName);
            Legend = (Panel)LogicalTreeHelper.FindLogicalNode(GaugeXaml, LegendName);
            Numeric = (NumericIndicator)LogicalTreeHelper.FindLogicalNode(GaugeXaml, NumericIndicatorName);

            SetDefaultSize();
        }

        #endregion

        #region Public Methods

        public override bool CanDisplayLegend()
        {
            return true;
        }

        public override double MinimumSizeRatio()
        {
            return 0.65;
        }

        public override GaugeType GaugeType
        {
            get { return GaugeType.Radial; }
        }

        #endregion

        #region Protected Methods

        protected override void CleanUp()
        {
            SetDefaultSize();
            base.CleanUp();
        }

        private void SetDefaultSize()
        {
            // Size is a struct, so halving the unboxed copy leaves the resource unchanged. A
            // NativeSize of 800 by 600 gives a default of 400 by 300.
            if (Container.Resources.Contains(NativeSizeName))
            {
                var size = (Size)Container.Resources[NativeSizeName];
                size.Height = size.Height/2;
                size.Width = size.Width/2;
                DefaultSize = size;
            }
            else
            {
                DefaultSize = new Size
                              {
                                  Height = 400,
                                  Width = 400
                              };
            }

            // Applied on construction and again on every CleanUp, which runs before the base
            // cleanup.
            Size = DefaultSize;
        }

        protected override RangeBase NewRange()
        {
            return new RadialRange();
        }

        protected override void AddActualIndicator(string name, double value, Color color, string format)
        {
            // The gauge needle uses the value derived from the scale's Min and Max, and the legend
            // needle keeps the raw value.
            var gaugeValue = ReturnBoundaryValue(Scale.Min, Scale.Max, value);
            AddIndicatorToGauge(CreateNeedle(gaugeValue, color, NeedleStyleName), 
                CreateNeedle(value, color, NeedleLegendStyleName), name, value, false, format, true);
        }

        protected override void AddTargetIndicator(string name, double value, Color color, string format)
        {
            var gaugeValue = ReturnBoundaryValue(Scale.Min, Scale.Max, value);
            // This two-argument overload takes no style name, unlike the needles.
            var target = CreateMarker(gaugeValue, color);
            // The target marker bypasses AddIndicatorToGauge and is added straight to the scale,
            // with its legend entry added separately below.
            Scale.Indicators.Add(target);
            var targetLabel = CreateMarker(value, color);
            AddToLegend(targetLabel, name, value, true, format);
        }

        protected override void AddAdditionalIndicator(string name, double value, Color color, string format)
        {
            AddAdditionalIndicator(name, value, color, format, true);
        }

        protected override void AddAdditionalIndicator(string name, double value, Color color, string format, bool onTop)
        {
            var gaugeValue = ReturnBoundaryValue(Scale.Min, Scale.Max, value);
            // Same shape as the actual needle but with the additional styles, and onTop is passed
            // through from the caller.
            AddIndicatorToGauge(CreateNeedle(gaugeValue, color, AdditionalNeedleStyleName), 
                CreateNeedle(value, color, AdditionalNeedleLegendStyleName), name, value, false, format, onTop);
        }

        #endregion
    }
}
