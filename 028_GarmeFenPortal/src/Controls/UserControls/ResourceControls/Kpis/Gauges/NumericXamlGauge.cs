/*
 * Shows a KPI's actual value as a digital readout, next to an optional state indicator coloured by
 * the range the value falls in. The standalone constructor loads XAML, finds the numeric scale and
 * indicator, and sets the 650 by 225 default size. The embedded constructor wraps an indicator
 * that already sits inside another gauge and does not set a size. Configure runs the base
 * configuration first, then copies theme colours into the GaugeXaml resources. It then sets the
 * value, picks the state colour from the de-duplicated boundaries and sets the number format. Pins
 * are rejected and Refresh does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Pelvazo.Old.Metrics;
using GarmeFen.Portal.Controls;
using Telerik.Windows.Controls.Gauges;
using GarmeFen.Resources.Kpis;
using Pelvazo.Colors;
using GarmeFen.Resources.Kpis.Gauges;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Xaml;
using static Pelvazo.Collections.CollectionExtensions;
using NumericIndicator = Telerik.Windows.Controls.Gauges.NumericIndicator;
using NumericIndicatorTheme = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.NumericIndicator;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges
{
    public class NumericXamlGauge : XamlGauge
    {
        #region Statics/Consts

        protected const string NumericScaleName = "numericScale";
        protected const string StateIndicator = "stateIndicator";

        public const int DefaultWidth = 650;
        public const int DefaultHeight = 225;
        /// <summary>
        /// 650/225 gives about 2.89, a wide landscape shape.
        /// </summary>
        public const double AspectRatio = DefaultWidth/(double) DefaultHeight;

        #endregion

        #region Private Members

        /// <summary>
        /// Set only by the constructors: when true, Configure also controls the visibility of the
        /// wrapped indicator.
        /// </summary>
        private readonly bool embedded;

        #endregion

        #region Constructors

        /// <summary>
        ///   Constructor for a standalone gauge
        /// </summary>
        /// <param name="xaml">Xaml file</param>
        public NumericXamlGauge(string xaml)
        {
            GaugeXaml = Rasterizer.LoadXaml(xaml);
            Scale = (NumericScale) LogicalTreeHelper.FindLogicalNode(GaugeXaml, NumericScaleName);
            Indicator = (NumericIndicator) LogicalTreeHelper.FindLogicalNode(GaugeXaml, NumericIndicatorName);

            SetDefaultSize();

            embedded = false;
        }

        /// <summary>
        /// Embedded gauge, usually part of another gauge (like a numeric gauge in another type of gauge)
        /// </summary>
        public NumericXamlGauge(NumericIndicator numeric)
        {
            // When embedded, the indicator itself acts as GaugeXaml, so the colour resources below
            // are stored in its own Resources dictionary.
            GaugeXaml = numeric;
            Indicator = numeric;
            embedded = true;
        }

        #endregion

        #region Properties

        // Held as object (see XamlGauge): WPF-typed fields stop the class loading under Mono.
        private object scale, indicator;
        private NumericScale Scale { get => (NumericScale)scale; set => scale = value; }
        private NumericIndicator Indicator { get => (NumericIndicator)indicator; set => indicator = value; }

        #endregion

        #region Public Methods

        public override bool CanDisplayLegend()
        {
            return false;
        }

        public override double MinimumSizeRatio()
        {
            // The lowest size allowed, as a fraction of the default.
            return 0.8;
        }

        public override GaugeType GaugeType
        {
            get { return GaugeType.Numeric; }
        }

        #endregion

        #region Protected Methods

        protected override void CleanUp()
        {
            // Restores the default size and does nothing else.
            SetDefaultSize();
        }

        private void SetDefaultSize()
        {
            DefaultSize = new Size
                          {
                              Width = DefaultWidth,
                              Height = DefaultHeight
                          };
            Size = DefaultSize;
        }

        public override void ConfigurePins(IKpiRenderable kpiData, string format)
        {
            // Always throws, for every input.
            throw new LocalizedException("Numeric Gauges do not display pins", ControlText.ErrorMessage_NotSupportedForThisRelease);
        }

        public override void Configure(IKpiRenderable kpiData, IThemeManager themeManager, GaugeRenderingOptions renderOptions)
        {
            base.Configure(kpiData, themeManager, renderOptions);

            // Only an embedded readout follows the KPI's ShowNumeric flag. When that flag is off,
            // the readout is collapsed and the method returns before any value or colour is set.
            if (embedded)
            {
                if (kpiData.Kpi.ShowNumeric)
                {
                    GaugeXaml.Visibility = Visibility.Visible;
                }
                else
                {
                    GaugeXaml.Visibility = Visibility.Collapsed;
                    return;
                }
            }

            // The boundaries are passed on to SetRangeColor, which reads them in order as edges
            // between colour ranges.
            var boundaries = RemoveDuplicatesBoundaries(kpiData);

            // A non-numeric actual value gets transparent digits, which hides the readout without
            // removing it.
            if (kpiData.Actual.IsRealNumber)
                LabelColor = themeManager[NumericIndicatorTheme.DigitColor].HtmlToXamlColor();
            else
                LabelColor = System.Windows.Media.Colors.Transparent;

            Background1 = themeManager[NumericIndicatorTheme.BackgroundColor1].HtmlToXamlColor();
            Background2 = themeManager[NumericIndicatorTheme.BackgroundColor2].HtmlToXamlColor();

            SetValue(kpiData);
            // With no real number, the state colour is picked as if the value were 0.
            if (kpiData.Actual.IsRealNumber)
                SetRangeColor(boundaries, kpiData.Actual.NumericValue);
            else
                SetRangeColor(boundaries, 0);

            var kpi = (Kpi)kpiData.Kpi;
            // The number of decimal digits comes from the theme and is turned into a format string
            // by the KPI.
            LabelFormat = kpi.GetFormatString(themeManager[ThemeComponents.CommonComponents.Kpis.Gauge.DecimalDigits].ToInt());
        }

        protected override void Refresh()
        {
        }

        #endregion

        #region Configuration

        protected string LabelFormat
        {
            get { return Indicator.Format; }
            set { Indicator.Format = value; }
        }

        protected Color Background1
        {
            get { return (Color)GaugeXaml.Resources["NumericBackgroundColor1"]; }
            set { GaugeXaml.Resources["NumericBackgroundColor1"] = value; }
        }

        protected Color Background2
        {
            get { return (Color)GaugeXaml.Resources["NumericBackgroundColor2"]; }
            set { GaugeXaml.Resources["NumericBackgroundColor2"] = value; }
        }

        protected Color LabelColor
        {
            get { return (Color)GaugeXaml.Resources["NumericLabelColor"]; }
            set { GaugeXaml.Resources["NumericLabelColor"] = value; }
        }

        private void SetValue(IKpiRenderable kpiData)
        {
            var numeric = (NumericIndicator)LogicalTreeHelper.FindLogicalNode(GaugeXaml, NumericIndicatorName);
            // The state indicator is optional in the markup, so every use of it below checks for
            // null.
            var state = (StateIndicator)LogicalTreeHelper.FindLogicalNode(GaugeXaml, StateIndicator);
            if (kpiData.Actual.IsRealNumber)
            {
                numeric.Value = kpiData.Actual.NumericValue;
                if (state != null) state.Value = kpiData.Actual.NumericValue;
            }
            else
            {
                // The numeric value is left as it was and made invisible instead, and the state
                // indicator is reset to 0.
                LabelColor = System.Windows.Media.Colors.Transparent;
                if (state != null) state.Value = 0;
            }
        }

        private void SetRangeColor(IList<double> boundaries, double value)
        {
            // N boundaries form N-1 ranges; for example, [0, 50, 100] gives 2 ranges and so 2
            // colours.
            var rangeCount = boundaries.Count - 1;
            var state = (StateIndicator) LogicalTreeHelper.FindLogicalNode(GaugeXaml, StateIndicator);
            if (state == null)
                return;

            var colors = new List<Color>();
            // Colours are requested in rangeCount steps from WorstCaseColor to BestCaseColor, so
            // index 0 belongs to the lowest range.
            ColorHandler.GetColorsBetween(WorstCaseColor.ToColor(), BestCaseColor.ToColor(), rangeCount)
                .ForEach(c => colors.Add(c.ToXamlColor()));

            // The loop never breaks, so a value on a shared edge matches both ranges and the later
            // one wins. With [0, 50, 100] and value 50, colours[1] is used.
            for (var i = 0; i < rangeCount; i++)
            {
                if (boundaries[i] <= value && value <= boundaries[i + 1])
                {
                    state.Background = GetSolidBrush(colors[i]);
                }
            }

            // Values outside all ranges take the nearest end colour: below the first edge gets the
            // worst colour and above the last edge gets the best.
            if (value < boundaries.FirstOrDefault())
            {
                state.Background = GetSolidBrush(colors.First());
            }
            else if (value > boundaries.LastOrDefault())
            {
                state.Background = GetSolidBrush(colors.Last());
            }
        }

        protected double Maximum
        {
            get { return Scale.Max;  }
        }

        protected double Minimum
        {
            get { return Scale.Min; }
        }

        #endregion
    }
}
