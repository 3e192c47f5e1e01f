/*
 * Supplies the choices and icons that the chart ribbon offers for a ChartView.
 * ChartAvailableOptions gives fixed orderings of chart types, trend types, label options, number
 * formats and display units, plus maps from those values to icon content paths that are built on
 * first read. ChartViewOptionProvider turns those orderings into ribbon buttons, each with the
 * owner's client id, a running sort order, localized text looked up by key and the matching icon.
 * Its ribbon items, advertising flag and design permission come from a ChartRibbonOptions fetched
 * from the state pocket on every access. The builders index the icon maps directly, so each value
 * they yield needs a key there, or enumeration throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.UI;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts;
using GarmeFen.Portal.Modules;
using GarmeFen.Presentation.Charts.Commands;
using GarmeFen.Resources.Charts;
using Pelvazo.Collections;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.OptionItemTypes;
using GarmeFen.Portal.OptionItemTypes.Axis;
using GarmeFen.Resources;
using Pelvazo.Olap;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts
{
    /// <summary>
    /// Holds the order in which options appear and the icon for each option; the ordering methods
    /// are iterators, so switches and the profile are read only when a caller enumerates them.
    /// </summary>
    public static class ChartAvailableOptions
    {
        /// <summary>
        /// Each cache stays null until its property is first read, then the same dictionary
        /// instance is handed to every caller, so a change made through one reference is seen by
        /// all.
        /// </summary>
        static Dictionary<ChartType, ContentPath> _chartImage;
        static Dictionary<TreeMapTheme, ContentPath> _treeMapTheme;
        static Dictionary<LabelOptions, ContentPath> _labelOptionsImages;
        static Dictionary<NumberFormatType, ContentPath> _chartNumberFormatImage;

        /// <summary>
        /// The yield order becomes the ribbon order, because ChartTypeItems numbers buttons in this
        /// sequence. It yields 27 types when the waterfall switch is on and 25 when it is off, and
        /// every one has a key in ChartTypeImage.
        /// </summary>
        public static IEnumerable<ChartType> ChartTypeOrder()
        {
            yield return ChartType.Column;
            yield return ChartType.StackedColumn;
            yield return ChartType.StackedColumn100;
            yield return ChartType.Bar;
            yield return ChartType.StackedBar;
            yield return ChartType.StackedBar100;
            yield return ChartType.Area;
            yield return ChartType.StackedArea;
            yield return ChartType.StackedArea100;
            yield return ChartType.Line;
            yield return ChartType.Spline;
            yield return ChartType.ColumnMarker;
            yield return ChartType.Point;
            yield return ChartType.Bubble;
            yield return ChartType.BarMarker;
            yield return ChartType.Pie;
            yield return ChartType.Donut;
            yield return ChartType.CircularGauge;

            // The switch is read each time enumeration reaches this point. When it is on, both
            // waterfall types are added and TreeMap moves ahead of Pyramid and Funnel. When it is
            // off, the waterfall types are never offered, even though they have icons.
            if (ResourceSwitch.WaterfallCharts.Enabled)
            {
                yield return ChartType.ColumnWaterfall;
                yield return ChartType.BarWaterfall;
                yield return ChartType.TreeMap;
                yield return ChartType.Pyramid;
                yield return ChartType.Funnel;
                yield return ChartType.WordCloud;
            }
            else
            {
                yield return ChartType.Pyramid;
                yield return ChartType.Funnel;
                yield return ChartType.TreeMap;
                yield return ChartType.WordCloud;
            }

            // These three close the list in both branches; ForceDirected can still be dropped
            // later by ChartTypeIsSupported.
            yield return ChartType.ForceDirected;
            yield return ChartType.Maps;
            yield return ChartType.Shapes;
        }

        /// <summary>
        /// Covers all 27 types that ChartTypeOrder can yield, including both waterfall types, so
        /// the indexer in ChartTypeItems finds a key whichever branch ran.
        /// </summary>
        public static Dictionary<ChartType, ContentPath> ChartTypeImage
        {
            get
            {
                if (_chartImage == null)
                {
                    _chartImage = new Dictionary<ChartType, ContentPath>
                    {
                        {ChartType.Column, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Column_svg},
                        {ChartType.StackedColumn, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Stacked_Column_svg},
                        {ChartType.StackedColumn100, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Stacked_Column_100_svg},
                        {ChartType.ColumnWaterfall, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Column_Waterfall_svg},
                        {ChartType.Bar, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Bar_svg},
                        {ChartType.StackedBar, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Stacked_Bar_svg},
                        {ChartType.StackedBar100, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Stacked_Bar_100_svg},
                        {ChartType.BarWaterfall, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Bar_Waterfall_svg},
                        {ChartType.Line, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Line_svg},
                        {ChartType.Spline, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Spline_svg},
                        {ChartType.TreeMap, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Tree_Map_svg},
                        {ChartType.Area, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Area_svg},
                        {ChartType.StackedArea, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Stacked_Area_svg},
                        {ChartType.StackedArea100, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Stacked_Area_100_svg},
                        {ChartType.Point, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Point_svg},
                        {ChartType.Bubble, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Bubble_svg},
                        {ChartType.ColumnMarker, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___ColumnMarker_svg},
                        {ChartType.BarMarker, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___BarMarker_svg},
                        {ChartType.WordCloud, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Word_Cloud_svg},
                        {ChartType.Pyramid, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Pyramid_svg},
                        {ChartType.Funnel, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Funnel_svg},
                        {ChartType.Pie, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Pie_svg},
                        {ChartType.Donut, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Donut_svg},
                        {ChartType.CircularGauge, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___CircularGauge_svg},
                        {ChartType.ForceDirected, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Force_Directed_svg},
                        {ChartType.Maps, PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Graphs___Maps_svg},
                        {ChartType.Shapes, PortalContent.Controls_UserControls_ResourceControls_Shapes_IconShape_svg}
                    };
                }

                return _chartImage;
            }
        }

        /// <summary>
        /// Both themes map to null, so tree map theme buttons carry no image path.
        /// TreeMapThemeItems indexes this map with every TreeMapTheme enum value, so a theme added
        /// to the enum without a key here would throw on enumeration.
        /// </summary>
        public static Dictionary<TreeMapTheme, ContentPath> TreeMapThemeImage
        {
            get
            {
                if (_treeMapTheme == null)
                {
                    _treeMapTheme = new Dictionary<TreeMapTheme, ContentPath>
                    {
                        {TreeMapTheme.GradientByLevel, null},
                        {TreeMapTheme.HeatMap, null}
                    };
                }

                return _treeMapTheme;
            }
        }

        /// <summary>
        /// A fresh iterator runs on each read, so callers get None first and then the four fitted
        /// trend kinds in this fixed order.
        /// </summary>
        public static IEnumerable<ChartTrendType> SupportedTrendTypes
        {
            get
            {
                yield return ChartTrendType.None;
                yield return ChartTrendType.Linear;
                yield return ChartTrendType.Logarithmic;
                yield return ChartTrendType.Exponential;
                yield return ChartTrendType.Power;
            }
        }

        /// <summary>
        /// Fixes the button order Series, Category, Value; DisplayLabelsOptions gives them sort
        /// orders 0, 1 and 2.
        /// </summary>
        public static IEnumerable<LabelOptions> LabelOptionsOrder()
        {
            yield return LabelOptions.Series;
            yield return LabelOptions.Category;
            yield return LabelOptions.Value;
        }

        /// <summary>
        /// Value shares its icon with the General number format, while Series and Category reuse
        /// the measure and member icons from the dimension trees.
        /// </summary>
        public static Dictionary<LabelOptions, ContentPath> LabelOptionsImages
        {
            get
            {
                if (_labelOptionsImages == null)
                {
                    _labelOptionsImages = new Dictionary<LabelOptions, ContentPath>
                    {
                        {LabelOptions.Value, PortalContent.Controls_UserControls_Images_FormattingNumberGeneral_svg},
                        {LabelOptions.Series, PortalContent.Controls_TreeViews_DimensionTrees_Images_Measure_svg},
                        {LabelOptions.Category, PortalContent.Controls_TreeViews_DimensionTrees_Images_Member_svg}
                    };
                }

                return _labelOptionsImages;
            }
        }

        /// <summary>
        /// Because this is an iterator, profile is dereferenced only when enumeration passes the
        /// eighth item. A null profile therefore fails at that point, not when the method is
        /// called. Custom is offered only when the profile's options use sections for number
        /// formatting.
        /// </summary>
        public static IEnumerable<NumberFormatType> SupportedChartNumberFormats(IOrganizationScopedProfile profile)
        {
            yield return NumberFormatType.Cube;
            yield return NumberFormatType.Inherit;
            yield return NumberFormatType.General;
            yield return NumberFormatType.Number;
            yield return NumberFormatType.Currency;
            yield return NumberFormatType.Accounting;
            yield return NumberFormatType.Percent;
            yield return NumberFormatType.Scientific;
            if (profile.Options.IsUsingSectionsForNumberFormatting())
            {
                yield return NumberFormatType.Custom;
            }
        }

        /// <summary>
        /// Auto comes first and None last; the three scaled units sit between them in ascending
        /// size.
        /// </summary>
        public static IEnumerable<DisplayUnitType> SupportedChartDisplayUnits()
        {
            yield return DisplayUnitType.Auto;
            yield return DisplayUnitType.Thousands;
            yield return DisplayUnitType.Millions;
            yield return DisplayUnitType.Billions;
            yield return DisplayUnitType.None;
        }

        /// <summary>
        /// Has a key for all nine formats, including Custom, so ChartDisplayFormatOptions can index
        /// it whether or not the profile adds Custom.
        /// </summary>
        public static Dictionary<NumberFormatType, ContentPath> ChartNumberFormatImage
        {
            get
            {
                if (_chartNumberFormatImage == null)
                {
                    _chartNumberFormatImage = new Dictionary<NumberFormatType, ContentPath>
                    {
                        {NumberFormatType.Inherit, PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_ShowPivotTable_svg},
                        {NumberFormatType.Cube, PortalContent.Controls_TreeViews_DimensionTrees_Images_Cube_svg},
                        {NumberFormatType.General, PortalContent.Controls_UserControls_Images_FormattingNumberGeneral_svg},
                        {NumberFormatType.Number, PortalContent.Controls_UserControls_Images_FormattingNumberNumber_svg},
                        {NumberFormatType.Currency, PortalContent.Controls_UserControls_Images_FormattingNumberCurrency_svg},
                        {NumberFormatType.Accounting, PortalContent.Controls_UserControls_Images_FormattingNumberAccounting_svg},
                        {NumberFormatType.Percent, PortalContent.Controls_UserControls_Images_FormattingNumberPercent_svg},
                        {NumberFormatType.Scientific, PortalContent.Controls_UserControls_Images_FormattingNumberScientific_svg},
                        {NumberFormatType.Custom, PortalContent.Controls_UserControls_Images_FormattingNumberCustom_svg}
                    };
                }

                return _chartNumberFormatImage;
            }
        }
    }

    /// <summary>
    /// Marked serializable, with the protected constructor passing serialization data to the base
    /// class so the provider can be rebuilt.
    /// </summary>
    [Serializable]
    public class ChartViewOptionProvider : ControlOptionProvider<ChartView>
    {
        public ChartViewOptionProvider()
        {
        }

        protected ChartViewOptionProvider(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// True only when the base class and the current ribbon options both advertise; the
        /// &amp;&amp; skips fetching RibbonOptions when the base returns false.
        /// </summary>
        public override bool Advertising
        {
            get { return base.Advertising && RibbonOptions.Advertising; }
        }

        /// <summary>
        /// Decides whether GetClientEventMappings adds the chart design events.
        /// </summary>
        bool CanDesign
        {
            get { return RibbonOptions.CanDesign; }
        }

        /// <summary>
        /// All option items come from the ribbon options in the state pocket; this provider adds
        /// none of its own.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            return RibbonOptions.GetItems();
        }

        /// <summary>
        /// Looked up again on every access with no caching. The delegate writes into the captured
        /// local, so the result stays null unless With invokes the callback.
        /// </summary>
        ChartRibbonOptions RibbonOptions
        {
            get
            {
                ChartRibbonOptions options = null;

                FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey).With<ChartRibbonOptions>(delegate(ChartRibbonOptions ribbonOptions)
                {
                    options = ribbonOptions;
                });

                return options;
            }
        }

        /// <summary>
        /// Empty sequence: this provider maps no postback actions for the chart.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(ChartView control)
        {
            yield break;
        }

        /// <summary>
        /// Empty sequence: no controller actions are mapped either.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            yield break;
        }

        /// <summary>
        /// Copies the base mappings into a list and, for users who can design, adds three client
        /// events that tie chart title, axis title and axis selection to their option item types.
        /// </summary>
        public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
        {
            var mappings = base.GetClientEventMappings(control).ToList();

            if (CanDesign)
            {
                mappings.Add(new ClientEventMapping(control, "onSetChartTitle", typeof(OptionItemTypes.Chart.ChartTitle)));
                mappings.Add(new ClientEventMapping(control, "onSetAxisTitle", typeof(AxisTitle)));
                mappings.Add(new ClientEventMapping(control, "onSelectedAxisChanged", typeof(AxisSelect)));
            }

            return mappings;
        }

        /// <summary>
        /// sortOrder is captured by the lambda and advances only as Select runs lazily. Where runs
        /// before Select, so a filtered-out ForceDirected uses no number. A second enumeration
        /// keeps counting: with 25 types the first pass gives 0–24 and the second 25–49. Text and
        /// tooltip keys are built from the enum name, for example "Label_Column" and
        /// "Tooltip_Column".
        /// </summary>
        public static IEnumerable<PelvazoOptionItemBase> ChartTypeItems(ChartView owner)
        {
            int sortOrder = 0;

            return ChartAvailableOptions.ChartTypeOrder().Where(ChartTypeIsSupported).Select(chartType => new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                Name = typeof(OptionItemTypes.Chart.ChartType),
                OwnerId = owner.ClientID,
                IdSuffix = chartType.ToString(),
                Value = chartType.ToValueString(),
                Size = OptionItemSize.Small,
                Text = ChartText.ResourceManager.GetString("Label_" + chartType),
                ToolTip = ChartText.ResourceManager.GetString("Tooltip_" + chartType),
                SortOrder = sortOrder++,
                ImageContentPath = ChartAvailableOptions.ChartTypeImage[chartType],
                Group = ChartText.Label_View
            });
        }

        /// <summary>
        /// Built the same way as the chart type buttons, but placements and their icons come from
        /// ResourceControlHelper, and the text comes from the placement's own localization
        /// extensions.
        /// </summary>
        public static IEnumerable<PelvazoOptionItemBase> ChartLegendItems(ChartView owner)
        {
            int sortOrder = 0;

            return ResourceControlHelper.SupportedLegendPlacements.Select(placement => new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                Name = typeof(OptionItemTypes.Chart.Legend),
                OwnerId = owner.ClientID,
                IdSuffix = placement.ToString(),
                Value = placement.ToValueString(),
                Size = OptionItemSize.Small,
                Text = placement.GetLocalized(),
                ToolTip = placement.GetLocalizedDescription(),
                SortOrder = sortOrder++,
                ImageContentPath = ResourceControlHelper.LegendPlacementImage[placement],
                Group = ChartText.Label_View
            });
        }

        /// <summary>
        /// ForceDirected is the only type hidden, and only when its portal switch is off; every
        /// other type passes.
        /// </summary>
        static bool ChartTypeIsSupported(ChartType chartType)
        {
            if (chartType == ChartType.ForceDirected && !PortalSwitch.ForceDirected.Enabled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike the chart type buttons, these name LabelOptionsCommand as their command type and
        /// go into the Labels group. Keys follow the pattern "Label_Series" and "Tooltip_Series".
        /// </summary>
        public static IEnumerable<PelvazoOptionItemBase> DisplayLabelsOptions(ChartView owner)
        {
            int sortOrder = 0;

            return ChartAvailableOptions.LabelOptionsOrder().Select(labelOption => new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                CommandTypeName = typeof(LabelOptionsCommand).Name,
                Name = typeof(OptionItemTypes.ChartDesign.DisplayLabelsOptions),
                OwnerId = owner.ClientID,
                IdSuffix = labelOption.ToString(),
                Value = labelOption.ToValueString(),
                Size = OptionItemSize.Small,
                Text = ChartText.ResourceManager.GetString("Label_" + labelOption),
                ToolTip = ChartText.ResourceManager.GetString("Tooltip_" + labelOption),
                SortOrder = sortOrder++,
                ImageContentPath = ChartAvailableOptions.LabelOptionsImages[labelOption],
                Group = ChartText.Label_Labels
            });
        }

        /// <summary>
        /// This method is not an iterator, so the switch is read when it is called, and an empty
        /// sequence is returned when themes are off. Enum.GetValues lists themes in ascending
        /// underlying value. The tooltip key adds "_Desc" to the text key, for example
        /// "TreeMapTheme_HeatMap_Desc".
        /// </summary>
        public static IEnumerable<PelvazoOptionItemBase> TreeMapThemeItems(ChartView owner)
        {
            if (!PortalSwitch.TreeMapThemes.Enabled)
            {
                return Enumerable.Empty<PelvazoOptionItemBase>();
            }

            int sortOrder = 0;

            return Enum.GetValues(typeof(TreeMapTheme)).Cast<TreeMapTheme>().Select(theme => new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                CommandTypeName = typeof (TreeMapThemeCommand).Name,
                Name = typeof(OptionItemTypes.Chart.TreeMapTheme),
                OwnerId = owner.ClientID,
                IdSuffix = theme.ToString(),
                Value = theme.ToValueString(),
                Text = ResourceControlText.ResourceManager.GetString("TreeMapTheme_" + theme),
                ToolTip = ResourceControlText.ResourceManager.GetString("TreeMapTheme_" + theme + "_Desc"),
                Size = OptionItemSize.Small,
                SortOrder = sortOrder++,
                ImageContentPath = ChartAvailableOptions.TreeMapThemeImage[theme],
                Group = ChartText.Label_View
            });
        }

        /// <summary>
        /// A single very small item with no value or id suffix. It names ChangeSeriesXAxisCommand,
        /// and its handler location is None.
        /// </summary>
        internal static PelvazoOptionItemBase SelectXAxisItem(ChartView owner)
        {
            return new RibbonItem(EventHandlerLocation.None)
            {
                CommandTypeName = typeof(ChangeSeriesXAxisCommand).Name,
                OwnerId = owner.ClientID,
                Name = typeof(OptionItemTypes.ChartDesign.XAxis),
                Size = OptionItemSize.VerySmall
            };
        }

        /// <summary>
        /// Mirrors SelectXAxisItem for the Y axis, naming ChangeSeriesYAxisCommand instead.
        /// </summary>
        internal static PelvazoOptionItemBase SelectYAxisItem(ChartView owner)
        {
            return new RibbonItem(EventHandlerLocation.None)
            {
                CommandTypeName = typeof(ChangeSeriesYAxisCommand).Name,
                OwnerId = owner.ClientID,
                Name = typeof(OptionItemTypes.ChartDesign.YAxis),
                Size = OptionItemSize.VerySmall
            };
        }

        /// <summary>
        /// Handled on the client, and it uses the AxisSelect type that GetClientEventMappings links
        /// to onSelectedAxisChanged for designers.
        /// </summary>
        internal static PelvazoOptionItemBase SelectAxisItems(ChartView owner)
        {
            return new RibbonItem(EventHandlerLocation.Client)
            {
                OwnerId = owner.ClientID,
                Name = typeof(OptionItemTypes.Axis.AxisSelect),
                Size = OptionItemSize.VerySmall
            };
        }

        /// <summary>
        /// Value uses ToString, not ToValueString as the toggle buttons do, and the items are big
        /// RibbonItems rather than toggles. The profile decides whether a ninth, Custom item is
        /// included.
        /// </summary>
        public static IEnumerable<PelvazoOptionItemBase> ChartDisplayFormatOptions(ChartView owner, IOrganizationScopedProfile profile)
        {
            int sortOrder = 0;

            return ChartAvailableOptions.SupportedChartNumberFormats(profile).Select(formatOption => new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(OptionItemTypes.Axis.ChartDisplayFormat),
                OwnerId = owner.ClientID,
                IdSuffix = formatOption.ToString(),
                Value = formatOption.ToString(),
                Size = OptionItemSize.Big,
                Text = formatOption.GetLocalized(),
                ToolTip = formatOption.GetLocalizedDescription(),
                SortOrder = sortOrder++,
                ImageContentPath = ChartAvailableOptions.ChartNumberFormatImage[formatOption],
                Group = ChartText.Label_NumberFormatting
            });
        }

        /// <summary>
        /// Auto is passed as the default unit, and the items are built by the shared number-format
        /// combo helper under the given command name.
        /// </summary>
        public static IEnumerable<PelvazoOptionItemBase> ChartDisplayUnitsOptions(ChartView owner)
        {
            var options =
                RibbonNumberFormatComboHelper.DisplayUnitOptions(EventHandlerLocation.Command, typeof (ChartDisplayUnits),
                    DisplayUnitType.Auto, "ChartDisplayUnitsCommand")
                                             .ToArray();

            // ToArray above fixes the item set, so the owner ids set here stay on the same objects
            // that are returned.
            PelvazoOptionItemBase.SetOwnerIds(options, owner.ClientID);

            return options;
        }
    }
}
