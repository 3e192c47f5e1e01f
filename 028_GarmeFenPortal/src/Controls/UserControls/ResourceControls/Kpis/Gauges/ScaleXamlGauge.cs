/*
 * Draws a KPI as a ranged scale gauge with a legend, on Telerik gauge controls, leaving the shape
 * of each indicator to subclasses through the abstract Add*Indicator and NewRange methods.
 * Configure drives the whole build: it reads the range boundaries and theme values, fills coloured
 * ranges between the boundaries, adds the other, previous, target and actual indicators (each also
 * gets a legend row), then lays out the legend, tick marks, numeric readout, print blur and a
 * final Refresh. Scale, Legend and the GaugeXaml resource dictionary are the state every step
 * shares. The legend is placed only after all indicators exist, because an empty legend is
 * collapsed. CleanUp clears the scale and legend so a later Configure starts from nothing, but
 * keeps any NumericIndicator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.Gauges;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Resources;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Kpis.Gauges;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Collections;
using Pelvazo.Colors;
using Pelvazo.Olap.Kpis;
using Pelvazo.Old.Metrics;
using Pelvazo.Text;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges
{
	public abstract class ScaleXamlGauge : XamlGauge
	{
		private const string ContainerBackgroundResourceName = "ContainerBackground";
		private const string BackgroundColor1ResourceName = "BackgroundColor1";
		private const string BackgroundColor2ResourceName = "BackgroundColor2";
		private const string RangeStyleName = "NewRangeStyle";
		private const string MarkerStyleName = "NewMarkerStyle";
		private const string MajorTickWidthResourceName = "MajorTickWidth";
		private const string GuageBlurOpacity = "GaugeBlurOpacity";
		private const string IndicatorBlurOpacity = "IndicatorBlurOpacity";
		private const string IndicatorBlurRadius = "IndicatorBlurRadius";
		/// <summary>
		/// Fully transparent ARGB colour, used as the legend background so the gauge shows through
		/// it.
		/// </summary>
		private static Color TransparentColor => Color.FromArgb(0, 0, 0, 0);
		/// <summary>
		/// Lower bound in pixels on the legend width when it docks above or below the gauge.
		/// </summary>
		private const int topBottomWidth = 550;
		/// <summary>
		/// Lower bound in pixels on the legend width when it docks left or right of the gauge.
		/// </summary>
		private const int leftRightWidth = 300;
		/// <summary>
		/// Scale label font sizes are stored multiplied by this factor; see FontSize.
		/// </summary>
		private const double LabelFontScale = 3.5;

		// Held as object (see XamlGauge): WPF-typed fields stop the class loading under Mono.
		private object container, scale, numeric;
		/// <summary>
		/// Each getter casts the untyped backing field, so assigning an object of another type only
		/// fails on the next read, with an InvalidCastException.
		/// </summary>
		protected Panel Container { get => (Panel)container; set => container = value; }
		protected ScaleBase Scale { get => (ScaleBase)scale; set => scale = value; }
		protected NumericIndicator Numeric { get => (NumericIndicator)numeric; set => numeric = value; }

		/// <summary>
		/// Holds the original value of each blur resource from the first time it is zeroed, so that
		/// it can be restored later.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, double> blurPropertyDefaults = new System.Collections.Generic.Dictionary<string, double>();

		#region GaugeBase abstract method implementations

		public override bool CanDisplayLegend()
		{
			return true;
		}

		public override double MinimumSizeRatio()
		{
			return 0.8;
		}

		public override void Configure( GarmeFen.Resources.Kpis.IKpiRenderable kpiData, GarmeFen.Resources.Themes.IThemeManager themeManager, GarmeFen.Resources.Kpis.Gauges.GaugeRenderingOptions renderOptions )
		{
			// The base call must come first; the steps below read the Scale, Legend and GaugeXaml
			// it is expected to provide.
			base.Configure( kpiData, themeManager, renderOptions );

			Kpi myGauge = (Kpi)kpiData.Kpi;
			// Boundaries run from the scale minimum to the maximum; when the list is empty,
			// FirstOrDefault and LastOrDefault both give 0.
			IList<double> boundaries = RemoveDuplicatesBoundaries(kpiData);
			double min = boundaries.FirstOrDefault();
			double max = boundaries.LastOrDefault();
			
			// Example: min 0, max 100 and 5 major ticks give a step of (100 - 0) / (5 - 1) = 25.
			SetNumberMajorTicks( min, max, themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.MajorTickMarks ].ToInt() ); //will get overriden by configurePins
			MediumTickPeriod = themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.MediumTickMarks ].ToInt();
			MinorTickPeriod = themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.MinorTickMarks ].ToInt();

			// Ranges are built before Minimum and Maximum are set, from the same boundary list.
			ConfigureRange( boundaries, myGauge.LessIsBetter );

			// Maximum is raised to Double.MaxValue first, so Minimum is never assigned above the
			// current Maximum; for example, moving from 0..10 to 50..200 would otherwise set a
			// minimum of 50 while the maximum is still 10.
			Maximum = Double.MaxValue;
			Minimum = min;
			Maximum = max;

			string format = myGauge.GetFormatString( themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.DecimalDigits ].ToInt() );
			LabelFormat = format;

			LabelColor = themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.LabelColor ].HtmlToColor();
			LegendLabelColor = themeManager[ ThemeComponents.BaseComponent.LabelText].HtmlToColor();
			FontSize = themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.FontSize ].ToFloat();
			
			// Other pins are appended to the legend with onTop false, so they end up below the
			// rows that the target, previous and actual indicators add after them.
			AddNeedlesInReverseOrder(kpiData, themeManager, format);

			//target
			if ( kpiData.Target.IsRealNumber )
			{
				// Target and actual names come from the KPI's pin definitions, with a time suffix
				// such as "Target (2023)" when time members are present.
				string targetName = GetPinName( myGauge, PinType.Target );
				if ( kpiData.TimeMembersOfTarget.IsNotEmpty() )
				{
					targetName = targetName + " (" + kpiData.TimeMembersOfTarget + ")";
				}
				AddTargetIndicator(targetName, kpiData.Target.NumericValue, themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.TargetIndicator ].HtmlToXamlColor(), format);
			}
			//actuals
			if ( kpiData.Previous.IsRealNumber )
			{
				string previousName = KpiText.LegendLabel_Previous;
				if ( kpiData.PreviousResult.Value.TimeMembersOfActual.IsNotEmpty() )
				{
					previousName = previousName + " (" + kpiData.PreviousResult.Value.TimeMembersOfActual + ")";
				}
				AddAdditionalIndicator( previousName, kpiData.Previous.NumericValue,
					themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.PreviousIndicator ].HtmlToXamlColor(), format );
			}

			if ( kpiData.Actual.IsRealNumber )
			{
				string actualName = GetPinName( myGauge, PinType.Actual );
				if ( kpiData.TimeMembersOfActual.IsNotEmpty() )
				{
					actualName = actualName + " (" + kpiData.TimeMembersOfActual + ")";
				}
				AddActualIndicator( actualName, kpiData.Actual.NumericValue,
					themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.ActualIndicator ].HtmlToXamlColor(), format );
			}

			// Runs after every indicator has been added, because it collapses the legend when it
			// has no rows.
			ConfigureLegend(themeManager);

			GaugeBackground1 = themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.BackgroundColor1 ].HtmlToXamlColor();
			GaugeBackground2 = themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.BackgroundColor2 ].HtmlToXamlColor();
			
			if ( myGauge.ShowLabels )
			{
				var tickMarkColor = themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.TickMarksColor ].HtmlToXamlColor();
				SetTickMarksColor(tickMarkColor);
			}
			else
			{
				HideTickMarks();
			}

			//add the number after configuring so it lies on top
			if (Numeric != null)
			{
				new NumericXamlGauge(Numeric).Configure(kpiData, themeManager, GaugeRenderingOptions.DefaultOptions());
			}

			// A single-space format turns each scale label into blank text while leaving ticks and
			// ranges in place.
			if (renderOptions.GaugeOnly)
			{
				// remove the scale labels and the legend
				LabelFormat = " ";
				Legend.Visibility = Visibility.Collapsed;
			}

			// Runs on every Configure, so turning DisableBlending off in a later pass restores the
			// saved blur values.
			HideBlurForPrint(renderOptions.DisableBlending);

			Refresh();
		}

		/// <summary>
		/// Returns an empty string when the query has no pins. A matching pin with more than one
		/// field gives its own name; otherwise Actual and Target fall back to the enum name
		/// ("Actual", "Target"), and any other type throws.
		/// </summary>
		private static string GetPinName(Kpi kpi, PinType pinType)
		{
			string pinName = string.Empty;
			if ( kpi.Query.Pins.Count > 0 )
			{
				// The lambda parameter is named pin1 because it sits inside the declaration of
				// pin.
				var pin = kpi.Query.Pins.FirstOrDefault( pin1 => pin1.Type == pinType );
				//KPIForm only offers a name if the pin has multiple fields *and* the field is a measure
				//we also offer a name even for sets if they are multifield
				if (pin != null && pin.Fields.Count > 1)
				{
					pinName = pin.Name.Value;
				}
				else
				{
					if ( pinType == PinType.Actual || pinType == PinType.Target )
					{
						//fall back on what we know
						pinName = Enum.GetName( typeof( PinType ), pinType );
					}
					else
					{
						throw new InvalidOperationException("GetPinName called with a pin type other than Actual or Target");
					}
				}
			}
			return pinName;
		}

		protected override void CleanUp()
		{
			// Resets everything Configure adds, so calling Configure again does not stack
			// duplicate ranges, indicators or legend rows.
			Scale.Ticks.Clear();
			Scale.Labels.Clear();
			RangedControl rangedscale = Scale;
			// Iterates over a shallow copy because items are removed from the live collection
			// inside the loop. The NumericIndicator is kept, since Configure reuses it through
			// Numeric.
			foreach ( var item in Scale.Indicators.ShallowCopy() )
			{
				if ( !(item is NumericIndicator) )
					rangedscale.Indicators.Remove( item );
			}
			rangedscale.Ranges.Clear();
			// The mirror of the order in Configure: Minimum drops to Double.MinValue first, so
			// Maximum can be set to 0 without falling below the old minimum, and Minimum then
			// settles at 0.
			Minimum = Double.MinValue;
			Maximum = 0;
			Minimum = 0;
			Legend.Children.Clear();
			// NaN returns the legend height to automatic sizing after SetLegendPosition fixed it.
			Legend.Height = Double.NaN;
		}

		/// <summary>
		/// Forces a layout pass on the scale and gauge and a redraw of the container and of each
		/// indicator, so changes made in Configure show at once.
		/// </summary>
		protected override void Refresh()
		{
			Scale.UpdateLayout();
			Gauge.UpdateLayout();
			Container.InvalidateVisual();
			foreach( UIElement item in Scale.Indicators.ShallowCopy() )
			{
				item.InvalidateVisual();
			}
		}

		/// <summary>
		/// Removes the blur effects, e.g. for printing or for generating XPS where transparency is not supported; otherwise restores the original values.
		/// </summary>
		/// <param name="hide">whether to hide the blur</param>
		private void HideBlurForPrint( bool hide )
		{
			SetBlurTransparencyProperty( hide, GuageBlurOpacity );
			SetBlurTransparencyProperty( hide, IndicatorBlurRadius );
			SetBlurTransparencyProperty( hide, IndicatorBlurOpacity );
		}

		/// <summary>
		/// Does nothing when the resource is missing. Hiding records the original value only on the
		/// first hide, so repeated hides do not overwrite it with 0. Showing restores only values
		/// that were recorded. The resource must hold a double, because of the cast.
		/// </summary>
		private void SetBlurTransparencyProperty(bool hide, string property)
		{
			if ( GaugeXaml.Resources[ property ] != null )
			{
				if ( hide )
				{
					if ( !blurPropertyDefaults.ContainsKey( property ) )
					{
						blurPropertyDefaults[ property ] = (double)GaugeXaml.Resources[ property ];
					}
					GaugeXaml.Resources[ property ] = 0d;
				}
				else
				{
					if ( blurPropertyDefaults.ContainsKey( property ) )
					{
						GaugeXaml.Resources[ property ] = blurPropertyDefaults[ property ];
					}
				}
			}
		}

		#endregion GaugeBase abstract method implementations

		/// <summary>
		/// A placement value that has no case here also collapses the legend.
		/// </summary>
		private void ConfigureLegend(IThemeManager themeManager)
		{
			if (Legend.Children.Count == 0)
			{
				Legend.Visibility = Visibility.Collapsed;
			}
			else
			{
				Legend.Background = GetSolidBrush( TransparentColor);
				switch ( themeManager[ ThemeComponents.CommonComponents.Kpis.Gauge.LegendPlacement ].ToEnum<LegendPlacement>() )
				{
					case LegendPlacement.TopLeft:
						SetLegendPosition( Dock.Top, HorizontalAlignment.Left );
						break;
					case LegendPlacement.TopCenter:
						SetLegendPosition( Dock.Top, HorizontalAlignment.Center );
						break;
					case LegendPlacement.TopRight:
						SetLegendPosition( Dock.Top, HorizontalAlignment.Right );
						break;
					case LegendPlacement.BottomLeft:
						SetLegendPosition( Dock.Bottom, HorizontalAlignment.Left );
						break;
					case LegendPlacement.BottomCenter:
						SetLegendPosition( Dock.Bottom, HorizontalAlignment.Center );
						break;
					case LegendPlacement.BottomRight:
						SetLegendPosition( Dock.Bottom, HorizontalAlignment.Right );
						break;
					case LegendPlacement.LeftTop:
						SetLegendPosition( Dock.Left, VerticalAlignment.Top );
						break;
					case LegendPlacement.LeftCenter:
						SetLegendPosition( Dock.Left, VerticalAlignment.Center );
						break;
					case LegendPlacement.LeftBottom:
						SetLegendPosition( Dock.Left, VerticalAlignment.Bottom );
						break;
					case LegendPlacement.RightTop:
						SetLegendPosition( Dock.Right, VerticalAlignment.Top );
						break;
					case LegendPlacement.RightCenter:
						SetLegendPosition( Dock.Right, VerticalAlignment.Center );
						break;
					case LegendPlacement.RightBottom:
						SetLegendPosition( Dock.Right, VerticalAlignment.Bottom );
						break;
					default:
						Legend.Visibility = Visibility.Collapsed;
						break;
				}
			}
		}

		/// <summary>
		/// Example: the widest row is 420, so the width becomes 550; with a legend height of 120
		/// and DefaultSize 400x300, the new DefaultSize is max(400, 275) x (300 + 60) = 400x360.
		/// </summary>
		private void SetLegendPosition(Dock position, HorizontalAlignment alignment)
		{
			Legend.Visibility = Visibility.Visible;
			Legend.SetValue( DockPanel.DockProperty, position );
			// GetLegendMaxWidth measures the rows, and those measurements also feed Legend.Height
			// through GetLegendSize.
			Legend.Width = Math.Max( GetLegendMaxWidth( Legend ), topBottomWidth ); //width of legend can never be less than 550 for legibility
			Legend.Height = GetLegendSize().Height;
			Legend.HorizontalAlignment = alignment;
			DefaultSize = new Size( Math.Max( DefaultSize.Width, Legend.Width / 2 ), DefaultSize.Height + Legend.Height / 2 );
		}

		/// <summary>
		/// Docked at the side, only the width grows: with a legend 300 wide, DefaultSize 400x300
		/// becomes 550x300. Legend.Height is left unchanged here.
		/// </summary>
		private void SetLegendPosition(Dock position, VerticalAlignment alignment)
		{
			Legend.Visibility = Visibility.Visible;
			Legend.SetValue( DockPanel.DockProperty, position );
			Legend.Width = Math.Max( GetLegendMaxWidth( Legend ), leftRightWidth ); //width of legend can never be less than 300 for legibility
			Legend.VerticalAlignment = alignment;
			DefaultSize = new Size( DefaultSize.Width + Legend.Width / 2, DefaultSize.Height );
		}

		/// <summary>
		/// Measures and arranges each row in a 2400x2400 box to read its natural width, and returns
		/// the widest. An empty legend gives 0.
		/// </summary>
		public static double GetLegendMaxWidth(Panel legend)
		{
			double maxWidth = 0;
			var size = new Size( 2400, 2400 ); //just a huge bounding box
			foreach(UIElement child in legend.Children)
			{
				child.Measure( size );
				child.Arrange( new Rect( size ) );
				maxWidth = Math.Max( maxWidth, child.DesiredSize.Width );
			}
			return maxWidth;
		}

		#region public properties
		//colors
		public System.Drawing.Color LabelColor
		{
			// Assumes the label foreground is a SolidColorBrush; any other brush type makes this
			// cast throw.
			get { return GetColor( Scale.Label.Foreground ); }
			set { Scale.Label.Foreground = GetBrush( value ); }
		}

		/// <summary>
		/// Kept only as a value; each legend label gets its brush through LegendLabelBrush when the
		/// label is created.
		/// </summary>
		private System.Drawing.Color LegendLabelColor
		{
			get; set;
		}
		private SolidColorBrush LegendLabelBrush
		{
			get { return GetBrush( LegendLabelColor ); }
		}

		private static SolidColorBrush GetBrush(System.Drawing.Color color)
		{
			return GetSolidBrush( color.ToXamlColor() );
		}

		private static System.Drawing.Color GetColor(Brush brush)
		{
			return ( ( (SolidColorBrush)brush ).Color.ToColor() );
		}
		protected double NumericValue
		{
			// Numeric is null unless the XAML supplied one, so these accessors work only on gauges
			// that have a numeric readout.
			get { return Numeric.Value; }
			set { Numeric.Value = value; }
		}

		public System.Drawing.Color GaugeContainerBackground
		{
			// ContainerBackground and the two BackgroundColor resources live in
			// Container.Resources, so XAML that refers to them picks up the new values.
			get { return ((SolidColorBrush)Container.Resources[ContainerBackgroundResourceName]).Color.ToColor(); }
			set { Container.Resources[ContainerBackgroundResourceName] = GetSolidBrush(value.ToXamlColor()); }
		}

		public Color GaugeBackground1
		{
			get { return (Color)Container.Resources[BackgroundColor1ResourceName]; }
			set{ Container.Resources[BackgroundColor1ResourceName] = value; }
		}

		public Color GaugeBackground2
		{
			get { return (Color)Container.Resources[BackgroundColor2ResourceName]; }
			set { Container.Resources[BackgroundColor2ResourceName] = value; }
		}

		public void SetTickMarksColor(Color color)
		{
			// All three tick sizes take the MajorTickWidth resource, which must be a double,
			// because of the cast.
			Scale.MajorTick.TickWidth = (double)GaugeXaml.Resources[MajorTickWidthResourceName];
			Scale.MiddleTick.TickWidth = (double)GaugeXaml.Resources[MajorTickWidthResourceName];
			Scale.MinorTick.TickWidth = (double)GaugeXaml.Resources[MajorTickWidthResourceName];

			Scale.MajorTick.Background = GetSolidBrush( color );
			Scale.MiddleTick.Background = GetSolidBrush( color );
			Scale.MinorTick.Background = GetSolidBrush( color );
		}

		/// <summary>
		/// Only the widths are zeroed, and the tick colours stay as they were. SetTickMarksColor
		/// restores the widths.
		/// </summary>
		public void HideTickMarks()
		{
			Scale.MajorTick.TickWidth = 0;
			Scale.MiddleTick.TickWidth = 0;
			Scale.MinorTick.TickWidth = 0;
		}


		//pins
		public override void ConfigurePins(GarmeFen.Resources.Kpis.IKpiRenderable kpiData, string format)
		{
			if (kpiData.Actual.IsRealNumber)
			{
				AddActualIndicator(string.Empty, kpiData.Actual.NumericValue, System.Windows.Media.Colors.Green, format);
			}
			if (kpiData.Target.IsRealNumber)
			{
				AddTargetIndicator(string.Empty, kpiData.Target.NumericValue, System.Windows.Media.Colors.Silver, format);
			}
		}
		protected abstract void AddActualIndicator(string name, double value, Color color, string format);
		protected abstract void AddTargetIndicator(string name, double value, Color color, string format);
		protected abstract void AddAdditionalIndicator(string name, double value, Color color, string format);
		protected abstract void AddAdditionalIndicator(string name, double value, Color color, string format, bool onTop);

		//boundaries
		protected void ConfigureRange( IList<double> boundaries, bool lessIsBetter )
		{
			// n boundaries give n-1 ranges. Example: [0, 50, 80, 100] gives 0-50, 50-80 and
			// 80-100, coloured from the worst-case colour to the best-case colour.
			int indicators = boundaries.Count - 1;
			var colors = new List<Color>();
			// colors[i] is read once per range below, so this list must hold at least one colour
			// for each range.
			ColorHandler.GetColorsBetween( WorstCaseColor.ToColor(), BestCaseColor.ToColor(), indicators ).ForEach(c => colors.Add(c.ToXamlColor() )); ;
			// With lessIsBetter the colour order flips, so the lowest range gets the best-case
			// colour.
			if (lessIsBetter)
				colors.Reverse();

			Style myRangeStyle =  (Style)GaugeXaml.Resources[ RangeStyleName ];
			for ( int i=0; i<indicators; i++ )
			{
				RangeBase range = NewRange();
				range.Style = myRangeStyle;
				range.Min = boundaries[i];
				range.Max = boundaries[i+1];
				range.Background = GetSolidBrush( colors[i] );
				Scale.Ranges.Add( range );
			}
		}
		protected abstract RangeBase NewRange();

		public bool ShowLabels { get; set; }

		public string LabelFormat
		{
			get { return Scale.Label.Format; }
			set { Scale.Label.Format = value; }
		}

		public double MajorTickPeriod
		{
			get { return Scale.MajorTickStep; }
			set { Scale.MajorTickStep = value; }
		}

		public double MediumTickPeriod
		{
			// The Telerik count includes one more than the period: setting 4 stores MiddleTicks 5,
			// and the (int) cast truncates, so 2.7 stores 3.
			get { return Scale.MiddleTicks - 1; }
			set { Scale.MiddleTicks = (int)value + 1; }
		}

		public double MinorTickPeriod
		{
			get { return Scale.MinorTicks - 1; }
			set { Scale.MinorTicks = (int)value + 1; }
		}

		public double LabelPeriod { get; set; }

		public double Maximum
		{
			get { return Scale.Max; }
			set { Scale.Max = value; }
		}

		public double Minimum
		{
			get { return Scale.Min; }
			set { Scale.Min = value; }
		}

		public double FontSize
		{
			// Stored sizes are LabelFontScale times larger: setting 10 stores 35, and reading
			// divides back to 10 and narrows the result to float.
			get { return (float)( Scale.Label.FontSize / LabelFontScale ); }
			set { Scale.Label.FontSize = value * LabelFontScale; }
		}

		#endregion

		#region protected methods
		//useful methods
		protected void AddToLegend(Control control, string name, double value, bool square, string format)
		{
			AddToLegend( control, name, value, square, format, true );
		}
		/// <summary>
		/// Each legend entry is a three-column Grid holding the indicator control, "name:", and the
		/// value. With onTop, the row is inserted at index 0, so the row added last shows first.
		/// </summary>
		protected void AddToLegend(Control control, string name, double value, bool square, string format, bool onTop)
		{
			Grid indicatorGrid = GetLegendGridRow();

			control.SetValue( Grid.ColumnProperty, 0);
			control.Height = 40;
			control.HorizontalAlignment = HorizontalAlignment.Left;
			// Only square indicators get a fixed 40-pixel width; other controls keep their own
			// width within the 100-pixel first column.
			if ( square )
				control.Width = 40;
			indicatorGrid.Children.Add( control );

			Label label = new Label();
			label.SetValue( Grid.ColumnProperty, 1);
			label.FontSize = 30;
			label.Content = name + ":";
			label.Foreground = LegendLabelBrush;
			indicatorGrid.Children.Add( label );

			Label number = new Label();
			number.SetValue( Grid.ColumnProperty, 2);
			number.FontSize = 30;
			// format is used as a composite format string in the current formatting culture, so it
			// must contain a {0...} placeholder for the value to appear.
			number.Content = String.Format( CurrentCultures.Formatting, format, value );
			number.Foreground = LegendLabelBrush;
			indicatorGrid.Children.Add( number );

			if (onTop)
			{
				Legend.Children.Insert( 0, indicatorGrid );
			}
			else
			{
				Legend.Children.Add( indicatorGrid );
			}
		}

		private static Grid GetLegendGridRow()
		{
			Grid myGrid = new Grid();
			myGrid.ColumnDefinitions.Add( new ColumnDefinition() { Width = new GridLength( 100, GridUnitType.Pixel ) } ); //with for the indicator
			myGrid.ColumnDefinitions.Add( new ColumnDefinition() { Width = GridLength.Auto } ); //width for the label
			myGrid.ColumnDefinitions.Add( new ColumnDefinition() { Width = GridLength.Auto } ); //width for the number
			return myGrid;
		}

		protected Marker CreateMarker(double value, Color color)
		{
			return CreateMarker(value, color, MarkerStyleName);
		}

		/// <summary>
		/// A style name that is missing from the resources leaves the marker with its default
		/// style, and the colour is still applied.
		/// </summary>
		protected Marker CreateMarker(double value, Color color, string styleName)
		{
			Marker myMarker = new Marker();
			myMarker.Value = value;
			Style markerStyle = (Style) GaugeXaml.Resources[ styleName ];
			if ( markerStyle != null )
			{
				myMarker.Style = markerStyle;
			}
			myMarker.Background = GetSolidBrush( color );
			return myMarker;
		}

		/// <summary>
		/// Unlike CreateMarker, the style is assigned as looked up, without a null check.
		/// </summary>
		protected Needle CreateNeedle(double value, Color color, string style)
		{
			Needle myNeedle = new Needle();
			myNeedle.Value = value;
			myNeedle.Style = (Style)GaugeXaml.Resources[style];
			myNeedle.Background = GetSolidBrush( color );
			myNeedle.HorizontalAlignment = HorizontalAlignment.Stretch;
			return myNeedle;
		}

		/// <summary>
		/// Puts the indicator on the scale and a matching legend row in one step, so the gauge and
		/// the legend stay in step.
		/// </summary>
		protected void AddIndicatorToGauge(IndicatorBase scaleIndicator, Control legendIndicator, string name, double value, bool square, string format, bool onTop)
		{
			Scale.Indicators.Add(scaleIndicator);
			AddToLegend(legendIndicator, name, value, square, format,onTop);
		}

		private void SetNumberMajorTicks( double scaleMin, double scaleMax, double numTicks )
		{
			Scale.MajorTickStep = ( scaleMax - scaleMin ) / ( numTicks - 1 );
		}

		#endregion

		/// <summary>
		/// Clamps value into [min, max]: with 0 and 100, a value of 130 gives 100 and -5 gives 0.
		/// </summary>
		protected static double ReturnBoundaryValue(double min, double max, double value)
		{
			return Math.Min( Math.Max( min, value ), max );
		}

		private void AddNeedlesInReverseOrder(IKpiRenderable kpiData, IThemeManager themeManager, string format)
		{
			var myGauge = kpiData;
			var items = myGauge.OtherPins;
			// n.b. the colour offset continues from the actual other pins into the previous other pins (0,10,20,...)
			int i = 0;
			var myOtherNames = new List<string>();
			// Pins whose value is not a real number are skipped and do not advance the colour
			// offset i, but their titles are still recorded in myOtherNames.
			foreach (var pin in items)
			{
				if ( pin.Value.IsRealNumber )
				{
					string actualName = string.Empty;
					// A title equal to the formatted value carries no name, so a generic name that
					// is not yet in myOtherNames is used instead.
					if ( !pin.Title.Equals(pin.Value.FormattedValue))
					{
						actualName = pin.Title;
					}
					else
					{
						// Find a legend name based on KpiText.Label_Other that is not already used in myOtherNames
						actualName = GarmeFen.Resources.Kpis.Kpi.ReturnKpiPinName( myOtherNames, KpiText.Label_Other );
					}
					if ( pin.TimeMembers.IsNotEmpty() )
					{
						actualName = actualName + " (" + pin.TimeMembers + ")";
					}
					AddAdditionalIndicator( actualName, pin.Value.NumericValue,
						themeManager.EvaluateComponentValue(ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Kpis.Gauge.AdditionalIndicatorAccent, i++ * 10)).HtmlToXamlColor(), format, onTop:false );
				}
				myOtherNames.Add( pin.Title );
			}

			// The names are cleared here, so previous-pin generic names are checked only against
			// other previous pins.
			myOtherNames.Clear();
			if (kpiData.PreviousResult.HasValue)
			{
				foreach (var previousPin in kpiData.PreviousResult.Value.OtherPins)
				{
					if (previousPin.Value.IsRealNumber)
					{
						// Because we show Actuals and Previous in the same gauge for Other Pins KPIs we need to give each one a prefix & suffix using the legend name for the actual plus 'previous'
						// where the title is an int (i.e. for non-cached calculation the original Named Set Field index) we are able to match to the name. For the cached calc we fallback on 'Previous'.
						var previousName = GetPinTitle( items, previousPin.Title.ToInt() );
						if ( previousName.IsNotEmpty() )
						{
							previousName += KpiText.Label_OtherPreviousWithName;
						}
						else
						{
							// Find a legend name based on KpiText.Label_OtherPrevious that is not already used in myOtherNames
							previousName = GarmeFen.Resources.Kpis.Kpi.ReturnKpiPinName( myOtherNames.ToArray(), KpiText.Label_OtherPrevious );
						}
						if ( previousPin.TimeMembers.IsNotEmpty() )
						{
							previousName = previousName + " (" + previousPin.TimeMembers + ")";
						}
						AddAdditionalIndicator( previousName, previousPin.Value.NumericValue,
							themeManager.EvaluateComponentValue( ThemeComponents.Helper.ComponentReference( ThemeComponents.CommonComponents.Kpis.Gauge.AdditionalIndicatorAccent, i++ * 10 ) ).HtmlToXamlColor(), format, onTop:false );
					}
					myOtherNames.Add( previousPin.Title );
				}
			}
		}
		/// <summary>
		/// Materialises the pins into a list to index them; an index at or beyond the count returns
		/// null.
		/// </summary>
		private static string GetPinTitle(IEnumerable<NamedKpiResult> pins, int index)
		{
			var pinList = pins.ToList();
			if ( index < pinList.Count )
			{
				return pinList[ index ].Title;
			}
			else
			{
				return null;
			}
		}

	}
}
