/*
 * Defines a server-side chart control that renders empty container divs and sends the chart's
 * settings to the browser as an ASP.NET AJAX script descriptor. During OnLoad it gets its view
 * state and profile through a state pocket key and binds an option provider. That provider then
 * supplies the ribbon event mappings and the option lists in GetScriptDescriptors. OnLoad must run
 * before pre-render, because the descriptor reads the fields OnLoad fills. Registration with the
 * page's ScriptManager happens in OnPreRender, and only when the control will render.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts
{
    using System.Collections.Generic;
    using System.Web;
    using System;
    using GarmeFen.Portal.OptionItemTypes.Chart;
    using GarmeFen.Portal.OptionItemTypes.ChartDesign;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Portal.Modules;
    using Presentation.Charts;
    using Resources.CellSets;
    using GarmeFen.Portal.Controls;
    using Core.Security;
    using Pelvazo.UI.OptionItems;
    using Pelvazo.Web.Core;
    using ExtractableScriptControlDescriptor = GarmeFen.Portal.Controls.ExtractableScriptControlDescriptor;

    public class ChartView : WebControl, IScriptControl
    {
        /// <summary>
        /// Set only by the callback in OnLoad. Until then it is null, and Resource, CanDesign and
        /// the print-mode check cannot be evaluated.
        /// </summary>
        private IChartViewState _viewState;
        /// <summary>
        /// Holds the profile from the same callback. It is passed on only to the display-format
        /// options.
        /// </summary>
        private IOrganizationScopedProfile _profile;

        /// <summary>
        /// Passing Div makes the control's own outer tag a div, which wraps the child divs built in
        /// CreateChildControls.
        /// </summary>
        public ChartView() : base(HtmlTextWriterTag.Div) {}

        /// <summary>
        /// Provides the chart data resource. GetScriptDescriptors reads it only for the appearance
        /// width.
        /// </summary>
        private CellSetResource Resource
        {
            get { return _viewState.ResourceInstance; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Asks for the view state and profile stored under ControllerStatePocketKey and copies
            // them into fields in the callback. This means ControllerStatePocketKey must be set
            // before OnLoad runs.
            FakeInjection.ForStatePocket(ControllerStatePocketKey).With<IChartViewState, IOrganizationScopedProfile>
                ((viewState, profile) =>
                {
                    _viewState = viewState;
                    _profile = profile;
                });


            // The owner id must be set before Bind so the provider is tied to this control's
            // client element.
            OptionProvider.OwnerClientId = ClientID;
            OptionProvider.Bind(this);
        }

        /// <summary>
        /// Serves as the shared key for injection, for looking up the option provider and for the
        /// client StatePocketKey property. All three must agree for the control to work.
        /// </summary>
        public string ControllerStatePocketKey { get; set; }
        /// <summary>
        /// Forces a read-only client even when the view state allows editing.
        /// </summary>
        public bool ViewOnly { get; set; }

        private ChartViewOptionProvider OptionProvider
        {
            // Resolved again from the state pocket key on every access, not cached in a field.
            get { return OptionProviderService.FromStatePocketKey<ChartViewOptionProvider>(ControllerStatePocketKey); }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Skipping registration for controls that won't render keeps the script manager from
            // expecting descriptors for an element missing from the page.
            if (this.CheckWillBeRendered())
            {           
                // GetCurrent returns null when the page has no ScriptManager, so one must be
                // present on the page.
                var current = ScriptManager.GetCurrent(Page);
                current.RegisterScriptControl(this);
                // Registration alone does not build the descriptor. ScriptManager enumerates
                // GetScriptDescriptors later, during rendering.
                current.RegisterScriptDescriptors(this);
            }      
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // The markup is an outer wrapper div holding an inner container div. These two class
            // names are the only hooks the server emits for the chart area.
            var wrapper = new HtmlGenericControl("div")
            {
                Attributes = {["class"] = "chartContainerWrapper"}
            };
            this.Controls.Add(wrapper);
            
            var container = new HtmlGenericControl("div")
            {
                Attributes = {["class"] = "chartContainer"}
            };
            wrapper.Controls.Add(container);
        }
        
        /// <summary>
        /// Built once per application domain and shared by every ChartView. Each property maps a
        /// ribbon slot to the option id that PelvazoOptionItemBase derives from an option item
        /// type.
        /// </summary>
        static readonly ChartRibbonItems RibbonItems = new ChartRibbonItems
        {
            ChartType = PelvazoOptionItemBase.OptionId<ChartType>(),
            Legend = PelvazoOptionItemBase.OptionId<Legend>(),
            SeriesPlotType = PelvazoOptionItemBase.OptionId<PlotType>(),
            TreatAggregatesAsTotals = PelvazoOptionItemBase.OptionId<TreatAggregatesAsTotals>(),
            UsePivotTableFormatting = PelvazoOptionItemBase.OptionId<UsePivotTableFormatting>(),
            ChartSelectionColor = PelvazoOptionItemBase.OptionId<Color>(),
            ChartSeriesSizeDropDown = PelvazoOptionItemBase.OptionId<SizeDropDown>(),
            LineStyleDropDown = PelvazoOptionItemBase.OptionId<LineStyleDropDown>(),
            MarkerTypeDropDown = PelvazoOptionItemBase.OptionId<MarkerTypeDropDown>(),
            SelectData = PelvazoOptionItemBase.OptionId<SelectData>(),
            Transparent = PelvazoOptionItemBase.OptionId<Transparent>(),
            ChartDisplayLabels = PelvazoOptionItemBase.OptionId<GarmeFen.Portal.OptionItemTypes.ChartDesign.DisplayLabels>(),
            ChartDisplayLabelsOptions =
                PelvazoOptionItemBase.OptionId<GarmeFen.Portal.OptionItemTypes.ChartDesign.DisplayLabelsOptions>(),
            LabelColor = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.LabelColor>(),
            UseChartColor = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.UseChartColor>(),
            LabelsOutsidePie = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.LabelsOutside>(),
            ShowTotalLabel = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.TotalLabel>(),
            ChartSeriesXAxis = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.XAxis>(),
            ChartSeriesYAxis = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.YAxis>(),
            SwapSeries = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.SwapSeries>(),
            TreeMapTheme = PelvazoOptionItemBase.OptionId<OptionItemTypes.Chart.TreeMapTheme>(),
            ExplodedSegments = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.ExplodedSegments>(),
            ToggleRepeatX = PelvazoOptionItemBase.OptionId<OptionItemTypes.Chart.ToggleRepeatX>(),
            ToggleRepeatY = PelvazoOptionItemBase.OptionId<OptionItemTypes.Chart.ToggleRepeatY>(),
            MultiChartColumnCount = PelvazoOptionItemBase.OptionId<OptionItemTypes.Chart.MultiChartColumnCount>(),
            MultiChartRowCount = PelvazoOptionItemBase.OptionId<OptionItemTypes.Chart.MultiChartRowCount>(),
            SetMinSizeToCurrent = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.SetMinSizeToCurrent>(),
            MinWidth = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.MinWidth>(),
            MinHeight = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.MinHeight>(),
          XAxisInterlaced = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.XAxisInterlaced>(),
          XAxisMinorGridlines = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.XAxisMinorGridlines>(),
          XAxisMajorGridlines = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.XAxisMajorGridlines>(),
          YAxisInterlaced = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.YAxisInterlaced>(),
          YAxisMinorGridlines = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.YAxisMinorGridlines>(),
          YAxisMajorGridlines = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.YAxisMajorGridlines>(),

          AxisSelect = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.AxisSelect>(),
          ChartDisplayFormat = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.ChartDisplayFormat>(),
          ChartDecimalPlaces = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.ChartDecimalPlaces>(),
          ChartCurrencySymbol = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.ChartCurrencySymbol>(),
          ChartDisplayUnits = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.ChartDisplayUnits>(),
          ChartCustomNumberFormat = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.ChartCustomNumberFormat>(),
          DisplayTicks = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.DisplayAxisTicks>(),
          DisplayLabels = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.DisplayAxisLabels>(),
          AxisLogarithmic = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.AxisLogarithmic>(),
          AxisReversed = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.AxisReversed>(),
          AxisOpposite = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.AxisOpposite>(),
          AxisTitle = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.AxisTitle>(),
          AxisReset = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.AxisReset>(),
          AxisDelete = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.AxisDelete>(),
          AxisMinimum = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.AxisMinimum>(),
          AxisMaximum = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.AxisMaximum>(),
          AxisInterval = PelvazoOptionItemBase.OptionId<OptionItemTypes.Axis.AxisInterval>(),
            
            IncreaseColor = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.IncreaseColor>(),
            DecreaseColor = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.DecreaseColor>(),
            TotalColor = PelvazoOptionItemBase.OptionId<OptionItemTypes.ChartDesign.TotalColor>()
        };

        /// <summary>
        /// Runs lazily through yield, so none of these values is computed until the script manager
        /// enumerates the result. At that point OnLoad has already filled the view state and
        /// profile. The method returns exactly one descriptor.
        /// </summary>
        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // The client component type name is this class's full .NET name, and it attaches to
            // the element with this control's ClientID.
            var scriptDescriptor = new ExtractableScriptControlDescriptor(typeof(ChartView).FullName, ClientID);
            scriptDescriptor.AddProperty("StatePocketKey", ControllerStatePocketKey);
            // Added as a script property rather than a plain property, so the JSON from
            // LegacyToJson goes into the client script as-is instead of being serialized again.
            scriptDescriptor.AddScriptProperty("RibbonEventMapping", 
                OptionProvider.GetClientEventMappings(this).LegacyToJson());
            scriptDescriptor.AddProperty("AxisOptions", AxisOptions);

            // These option lists come from static provider helpers that take this control as
            // input. They are built again for every descriptor.
            scriptDescriptor.AddProperty("ChartTypeOptions", ChartViewOptionProvider.ChartTypeItems(this));
            scriptDescriptor.AddProperty("ChartLegendOptions", ChartViewOptionProvider.ChartLegendItems(this));
            scriptDescriptor.AddProperty("ChartLabelOptions", ChartViewOptionProvider.DisplayLabelsOptions(this));
            scriptDescriptor.AddProperty("DisplayFormatOptions", ChartViewOptionProvider.ChartDisplayFormatOptions(this, _profile));
            scriptDescriptor.AddProperty("DisplayUnitOptions", ChartViewOptionProvider.ChartDisplayUnitsOptions(this));
            scriptDescriptor.AddProperty("TreeMapThemeOptions", ChartViewOptionProvider.TreeMapThemeItems(this));
            
            scriptDescriptor.AddProperty("RibbonItems", RibbonItems);
            // Design is allowed only when the view state permits editing and ViewOnly is false.
            // For example, CanEdit true with ViewOnly true gives false.
            scriptDescriptor.AddProperty("CanDesign", _viewState.CanEdit && !ViewOnly);
            // Resizing is turned off only in print design mode. Any other mode sends true.
            scriptDescriptor.AddProperty("IsResizable", _viewState.IsInPrintDesignMode == false);
            scriptDescriptor.AddProperty("AppearanceWidth", Resource.ChartAppearance.Width);
            yield return scriptDescriptor;
        }

        /// <summary>
        /// Returns an empty sequence, so registering this control adds no script files to the page.
        /// </summary>
        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;
        }

        /// <summary>
        /// Lists one embedded stylesheet resource name. It is static, so callers can collect it
        /// without creating an instance.
        /// </summary>
        public static IEnumerable<string> ResourceStyleSheets
        {
            get
            {
                yield return "GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts.ChartResourceStyle.less";
            }
        }

        /// <summary>
        /// Builds a new object on each read from three provider helpers: the X-axis selection item,
        /// the Y-axis selection item and the full axis item list.
        /// </summary>
        private AxisOptions AxisOptions
        {
            get
            {
                return new AxisOptions
                {
                   SelectXAxisItem = ChartViewOptionProvider.SelectXAxisItem(this),
                   SelectYAxisItem = ChartViewOptionProvider.SelectYAxisItem(this),
                   SelectAxisItems = ChartViewOptionProvider.SelectAxisItems(this)
                };
            }
        }
    }
}
