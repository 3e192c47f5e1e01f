/*
 * Edits and displays a KPI resource. It wires the query placeholders for actual, target, anchor,
 * others, boundaries and filters through a placeholder helper. Ribbon option actions change the
 * KPI's query, number format or theme, then mark it unsaved and request an update. During init the
 * option provider is bound, the helper is built and simple parameters are set up, and at
 * pre-render the helper binds its placeholders. Saving is held back by a Yes/No popup when
 * dependent conditional events are incompatible with the current KPI result. Choosing Yes sets a
 * flag, requests the save again so the check passes, then clears the flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using GarmeFen.Resources;
using Pelvazo.Collections;
using Pelvazo.Helpers;
using Pelvazo.Olap;
using Pelvazo.Query;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis;

public class KpiView : InteractiveResourceControl<Resources.Kpis.Kpi>, IScaleable, IExpressionTemplateEditor, IHasPlaceholders, IRefreshableView
{
    #region Stylesheets

    public static IEnumerable<string> StyleSheets
    {
        // Yields an empty sequence, so this control contributes no stylesheets through this
        // property.
        get { return []; }
    }

    /// <summary>
    /// Forwards to the static list, so instance and static callers see the same stylesheets.
    /// </summary>
    public override IEnumerable<string> ResourceStyleSheets
    {
        get { return StyleSheets; }
    }

    #endregion Stylesheets


    #region Controls

    protected QueryParameterContainer filterPane;
    protected TemplateInstanceStack TemplateInstanceStack;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divQueryPlaceholders;
    protected PelvazoUpdatePanel ParallelLevelDropDown;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divParallelLevelDropDown;
    protected System.Web.UI.HtmlControls.HtmlTableCell tdFilters;
    protected QueryPlaceholder filtersPlaceholder;
    protected System.Web.UI.HtmlControls.HtmlTableCell tdBoundaries;
    protected QueryPlaceholder boundariesPlaceholder;
    protected QueryPlaceholder anchorPlaceholder;
    protected System.Web.UI.HtmlControls.HtmlTableCell tdPlaceholderBin;
    protected DesignPlaceholderBin queryPlaceholderBin;
    protected System.Web.UI.HtmlControls.HtmlTableCell tdPins;
    /// <summary>
    /// Together with anchorPlaceholder, these are registered as KPI pin placeholders, each with its
    /// own KpiPlaceholderType, on first load.
    /// </summary>
    protected QueryPlaceholder actualPlaceholder;
    protected QueryPlaceholder targetPlaceholder;
    protected QueryPlaceholder othersPlaceholder;
    protected System.Web.UI.HtmlControls.HtmlTableCell tdDisplay;
    protected System.Web.UI.WebControls.Image kpiImage;

    #endregion


    #region Members

    /// <summary>
    /// Replaced on every call to InitializePlaceholderHelper. Pre-render binding and faulty-part
    /// exposure both rely on it being set during init.
    /// </summary>
    KpiQueryPlaceholderHelper _placeholderHelper;
    /// <summary>
    /// Created in CreateChildControls and shown by ProceedWithSave when incompatibilities are
    /// found.
    /// </summary>
    ModalPopups.ModalPopupContainer _confirmSavePopup;
    KpiController _controller;
    /// <summary>
    /// True only while the save requested after a Yes answer is running, so ProceedWithSave skips
    /// its checks for that one pass.
    /// </summary>
    bool _automaticallyProceedWithSaving;

    /// <summary>
    /// Created on first access, keyed on StatePocketKey, and kept for the rest of this control
    /// instance.
    /// </summary>
    KpiController Controller
    {
        get
        {
            if (_controller == null)
                _controller = new KpiController(StatePocketKey);

            return _controller;
        }
    }

    #endregion Members

    #region Option Provider

    protected override Pelvazo.UI.OptionItems.IOptionProvider OptionProvider
    {
        get { return MyOptionProvider; }
    }

    KpiViewOptionProvider MyOptionProvider
    {
        // Looks the provider up by StatePocketKey on every access; nothing is cached in this
        // class.
        get { return OptionProviderService.FromStatePocketKey<KpiViewOptionProvider>(StatePocketKey); }
    }

    #endregion

    #region Child Controls

    /// <summary>
    /// The popup gets a fixed ID, and its Closed handler is attached before it joins the control
    /// tree, so a close is handled whenever the popup is shown.
    /// </summary>
    protected override void CreateChildControls()
    {
        base.CreateChildControls();
        _confirmSavePopup = new ModalPopups.ModalPopupContainer
        {
            ControlType = typeof(ModalPopups.SimpleMessageBox),
            ID = "confirmSavePopup"
        };
        _confirmSavePopup.Closed += ConfirmSavePopup_Closed;

        Controls.Add(_confirmSavePopup);
    }

    void ConfirmSavePopup_Closed(object sender, ModalPopups.ModalPopupClosedEventArgs e)
    {
        // Close results of any other kind are ignored.
        if (e is not ModalPopups.SimpleMessageBoxClosedEventArgs evtArgs)
            return;

        // Only Yes continues; any other answer leaves the save abandoned, because ProceedWithSave
        // already returned false.
        if (evtArgs.PredefinedAction == ModalPopups.SimpleMessageBoxOptions.Yes)
        {
            _automaticallyProceedWithSaving = true;
            InvokeRequestSave();
            // Resetting the flag makes the next save request run the compatibility check again.
            _automaticallyProceedWithSaving = false;
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Nullable. The client script descriptor sends 0 when no value is set.
    /// </summary>
    public double? Width { get; set; }
    public double? Height { get; set; }

    #endregion Properties

    #region ConnectionChanged

    /// <summary>
    /// The update is requested first, then the helper is rebuilt so it receives the new
    /// ResourceInstance.Connection.
    /// </summary>
    internal override void ConnectionChanged()
    {
        this.RequestUpdate();
        InitializePlaceholderHelper();
    }

    #endregion

    #region Save

    /// <summary>
    /// New KPIs and KPIs without dependent conditional events pass at once. Otherwise every event
    /// is checked against the KPI result, and each failure adds a line to the warning. If any fail,
    /// the Yes/No popup is shown and false is returned, so whether the save happens is decided in
    /// ConfirmSavePopup_Closed. For example, with two events of which one is incompatible, the
    /// message holds one "&lt;br/&gt;name - reason" entry and the method returns false.
    /// </summary>
    public override bool ProceedWithSave()
    {
        if (_automaticallyProceedWithSaving)
            return true;

        if (IsNew || !ResourceInstance.DependentConditionalEvents.Any())
            return true;

        // The KPI result must be available before CompatibleWith can compare events against it.
        Controller.EnsureResult();

        var hadIncompatibility = false;
        var warningMessage = new System.Text.StringBuilder();

        foreach (var conditionalEvent in ResourceInstance.DependentConditionalEvents)
        {
            if (conditionalEvent.CompatibleWith(Controller.KpiResult, out var reason))
                continue;

            hadIncompatibility = true;
            // Only the event name is HTML-escaped; the reason text is appended as it comes.
            warningMessage.Append("<br/>" + conditionalEvent.Name.Value.EscapeForHtml() + " - " + reason);
        }

        if (hadIncompatibility)
        {
            _confirmSavePopup.Show(new ModalPopups.SimpleMessageBoxDisplayArgs
            {
                Title = KpiText.Label_DependentConditionalEvents,
                Message = KpiText.Label_DependentConditionalEventsWarning.FormatWith(warningMessage.ToString()),
                PredefinedOptions = ModalPopups.SimpleMessageBoxOptions.Yes | ModalPopups.SimpleMessageBoxOptions.No
            });

            return false;
        }

        return true;
    }

    #endregion Save

    #region Init

    /// <summary>
    /// Order matters here. The provider is bound first, child controls are ensured so the
    /// placeholder and filterPane fields exist, and only then are the helper and simple parameters
    /// set up.
    /// </summary>
    protected override void OnInitSafe(EventArgs e)
    {
        base.OnInitSafe(e);

        MyOptionProvider.Bind(this);
        if (FirstTimeLoaded)
            ControlElementStates.DesignPlaceholdersVisible = !ResourceInstance.TopLevelQueryParts().Any();

        EnsureChildControls();
        InitializePlaceholderHelper();
        SimpleParameterController.SetupParameters(this, filterPane.SimpleParameterView);
    }

    /// <summary>
    /// With FirstTimeLoaded and no helper yet, a full helper is built from the query, state pocket,
    /// connection, template controller and placeholder sizes, and each placeholder is registered
    /// with its role. In every other case, including a second call after a connection change, the
    /// helper is built from the state pocket and given the current placeholder controls in a fixed
    /// order: actual, target, anchor, others, boundaries, filters.
    /// </summary>
    void InitializePlaceholderHelper()
    {
        if (FirstTimeLoaded && _placeholderHelper == null)
        {
            _placeholderHelper = new KpiQueryPlaceholderHelper(
                ResourceInstance.Query,
                StatePocket,
                ResourceInstance.Connection,
                TemplateInstanceStack.Controller,
                ResourceInstance.PlaceholderSizes);


            _placeholderHelper.AddKpiPinQueryPlaceholder(actualPlaceholder, KpiPlaceholderType.Actual);
            _placeholderHelper.AddKpiPinQueryPlaceholder(targetPlaceholder, KpiPlaceholderType.Target);
            _placeholderHelper.AddKpiPinQueryPlaceholder(anchorPlaceholder, KpiPlaceholderType.Anchor);
            _placeholderHelper.AddKpiPinQueryPlaceholder(othersPlaceholder, KpiPlaceholderType.Others);
            _placeholderHelper.AddBoundariesQueryPlaceholder(boundariesPlaceholder);
            _placeholderHelper.AddSetListQueryPlaceholder(filtersPlaceholder);
        }
        else
        {
            _placeholderHelper = new KpiQueryPlaceholderHelper(StatePocket);
            _placeholderHelper.UpdateQueryPlaceholders(
                actualPlaceholder,
                targetPlaceholder,
                anchorPlaceholder,
                othersPlaceholder,
                boundariesPlaceholder,
                filtersPlaceholder);
        }

        // Set on both paths, so a changed connection always reaches the helper.
        _placeholderHelper.Connection = ResourceInstance.Connection;
        // Client-side selection is switched off on the boundaries placeholder on every
        // initialization.
        boundariesPlaceholder.EnableClientSideSelection = false;
    }

    #endregion Init

    #region PreRender

    protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
    {
        base.OnPreRenderWhenRenderingSafe(e);

        // Depends on OnInitSafe having created _placeholderHelper.
        _placeholderHelper.BindPlaceholders();
    }

    #endregion PreRender

    #region PopulateControlValues

    internal override void PopulateControlValues()
    {
        kpiImage.ImageUrl = ContentUrlResolver.Create(PortalContent.Pages_Images_blank_png);

        // Rebuilds the parallel-level dropdown from the current PreviousType each time values are
        // populated.
        RefreshParallelLevelDropdown();
    }

    #endregion

    #region OptionProvider Methods

    void Updated()
    {
        Updated(true);
    }

    /// <summary>
    /// Color actions pass false, so only the resource is marked unsaved and the option provider is
    /// not marked dirty.
    /// </summary>
    void Updated(bool dirtyOptionProvider)
    {
        // Make sure to perform all OptionItemActions BEFORE
        // marking the optionitems as dirty, as otherwise an exception will
        // be raised
        ((Resources.Kpis.Kpi)ResourceInstance).MarkAsUnsaved();
        this.RequestUpdate();

        if (dirtyOptionProvider)
            MyOptionProvider.MarkAsDirty();
    }

    internal void FormatChanged_Action(object sender, OptionItemEventArgs e)
    {
        // Replaces the whole number format with the parsed value, whereas CurrencyChanged_Action
        // changes only the symbol on the existing format.
        ResourceInstance.NumberFormat = NumberFormat.ParseNumberFormat(e.Item.Value);
        Updated();
    }

    internal void CurrencyChanged_Action(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.NumberFormat.CurrencySymbol = e.Item.Value;
        Updated();
    }

    internal void HistoryPoints_Action(object sender, OptionItemEventArgs e)
    {
        // If the spin value is fractional, Convert.ToInt32 rounds it to the nearest integer, with
        // halves going to the even neighbour.
        ResourceInstance.Query.HistoryPoints = Convert.ToInt32(((ClientControls.Ribbon.SpinEdit)e.Item).NumericValue);
        Updated();
    }

    internal void ParallelMember_Action(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.Query.PreviousType = Pelvazo.Olap.Query.PreviousType.ParallelMemberInPreviousPeriod;
        // The dropdown is rebuilt right after PreviousType changes so it appears without waiting
        // for PopulateControlValues.
        RefreshParallelLevelDropdown();
        Updated();
    }

    /// <summary>
    /// Handles creation of the ParallelLevel-dropdown. 
    /// </summary>
    void RefreshParallelLevelDropdown()
    {
        // Earlier children are removed first, so repeated calls never duplicate the label or the
        // select.
        divParallelLevelDropDown.Controls.Clear();

        if (ResourceInstance.Query.PreviousType == Pelvazo.Olap.Query.PreviousType.ParallelMemberInPreviousPeriod)
        {
            ParallelLevelDropDown.Visible = true;

            // A new select is built on each call with a fixed ID, which the label below links to
            // through AssociatedControlID. Option text comes from KpiText by enum name, and the
            // option value is the name itself.
            System.Web.UI.WebControls.DropDownList select = new System.Web.UI.WebControls.DropDownList(); ;
            select.CssClass = "ui-input";
            select.ID = "ParallelLevelDropdownList";

            // Fill select with options for the different enum variants
            Enum.GetNames(typeof(Pelvazo.Olap.Query.ParallelLevel))
                .ForEach(key =>
                {
                    // Get the right language to display
                    select.Items.Add(new System.Web.UI.WebControls.ListItem(KpiText.ResourceManager.GetString(key), key)
                    {
                        // Initialize the dropdown with the correct option
                        Selected = key == ResourceInstance.Query.ParallelInLevel.ToString()
                    });
                });

            // Attach relevant client-side event-handlers
            select.Attributes["onchange"] = this.JavaScriptObjectName() + ".setParallelLevel(this.value)";

            // Add a label describing the dropdown box
            System.Web.UI.WebControls.Label label = new System.Web.UI.WebControls.Label();
            // The label is added before the select, so it renders in front of it.
            label.AssociatedControlID = select.ID;
            label.Attributes["title"] = KpiText.Tooltip_ParallelLevel;
            label.Style["padding-right"] = "10px";
            label.CssClass = "ui-form-label-inline";
            label.Text = KpiText.Label_ParallelLevel;
            divParallelLevelDropDown.Controls.Add(label);
            // Add the finished select to the DOM, into the div created for this purpose
            divParallelLevelDropDown.Controls.Add(select);

            
        }
        else
        {
            ParallelLevelDropDown.Visible = false;
        }

        // Called in both branches, so hiding the panel also reaches the client.
        ParallelLevelDropDown.Update();
    }
    
    internal void PreviousMember_Action(object sender, OptionItemEventArgs e)
    {
        // The parallel-level dropdown is not rebuilt here; PopulateControlValues rebuilds it from
        // PreviousType.
        ResourceInstance.Query.PreviousType = Pelvazo.Olap.Query.PreviousType.PreviousMemberInPeriod;
        Updated();
    }

    // Graph Properties

    internal void ZoomFactor_Action(object sender, OptionItemEventArgs e)
    {
        // The spin value is divided by 100 and written with the invariant culture, so the stored
        // decimal separator does not depend on the user's culture.
        var zoomFactor = ((ClientControls.Ribbon.SpinEdit)e.Item).NumericValue;
        ResourceInstance.ResourceTheme[GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.Gauge.ZoomFactor] = (zoomFactor / 100).ToString(System.Globalization.CultureInfo.InvariantCulture);
            
        Updated();
    }

    internal void NumericDecimalDigitCount_Action(object sender, OptionItemEventArgs e)
    {
        // Rounded to an integer the same way as HistoryPoints, then stored as a plain string in
        // the theme.
        ResourceInstance.ResourceTheme[GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.Gauge.DecimalDigits] = Convert.ToInt32(((ClientControls.Ribbon.SpinEdit)e.Item).NumericValue).ToPlainString();
        Updated();
    }

    internal void LabelFontSize_Action(object sender, OptionItemEventArgs e)
    {
        // Font size and the three tick-mark counts below take IntValue directly rather than
        // converting NumericValue.
        ResourceInstance.ResourceTheme[GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.Gauge.FontSize] = ((ClientControls.Ribbon.SpinEdit)e.Item).IntValue.ToPlainString();
        Updated();
    }

    internal void NumMajorTicks_Action(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.ResourceTheme[GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.Gauge.MajorTickMarks] = ((ClientControls.Ribbon.SpinEdit)e.Item).IntValue.ToPlainString();
        Updated();
    }
    internal void NumMediumTicks_Action(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.ResourceTheme[GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.Gauge.MediumTickMarks] = ((ClientControls.Ribbon.SpinEdit)e.Item).IntValue.ToPlainString();
        Updated();
    }
    internal void NumMinorTicks_Action(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.ResourceTheme[GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.Gauge.MinorTickMarks] = ((ClientControls.Ribbon.SpinEdit)e.Item).IntValue.ToPlainString();
        Updated();
    }

    internal void ToggleShowTickLabels_Action(object sender, OptionItemEventArgs e)
    {
        // Toggles flip the stored value whatever state the clicked item shows.
        ResourceInstance.ShowLabels = !ResourceInstance.ShowLabels;
        Updated();
    }

    internal void ToggleLegendPositionChange_Action(object sender, OptionItemEventArgs e)
    {
        // The id suffix of the chosen item is stored as the legend placement.
        ResourceInstance.ResourceTheme[GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.Gauge.LegendPlacement] = e.Item.IdSuffix;
        Updated();
    }

    internal void ToggleShowNumeric_Action(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.ShowNumeric = !ResourceInstance.ShowNumeric;
        Updated(); 
    }

    internal void ToggleShowSlicersInline_Action(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.ShowSlicersInline = !ResourceInstance.ShowSlicersInline;
        Updated();
    }

    internal void ToggleLessIsBetter_Action(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.LessIsBetter = !ResourceInstance.LessIsBetter;
        Updated();
    }

    internal void StyleItem_Click(object sender, OptionItemEventArgs e)
    {
        // IdSuffix must hold a GUID string; the Guid constructor throws a FormatException for
        // anything else.
        var id = new Guid(e.Item.IdSuffix);
        ResourceInstance.GaugeStyle = new Core.Resources.ResourceReference<Resources.Kpis.GaugeStyle>(id);

        Updated();
    }

    internal void ResetGauge_Action(object sender, OptionItemEventArgs e)
    {
        // The theme is reset on the resource before Updated, so the refresh shows the reset
        // values.
        ResourceInstance.ResetTheme();

        Updated();
    }

    internal void Color_Action(object sender, OptionItemEventArgs e)
    {
        // The button's ThemeComponentName is parsed into a Gauge theme component, and the color
        // value is stored under that key.
        var colorItem = (ClientControls.Ribbon.ColorButton)e.Item;
        var theme = colorItem.ThemeComponentName.ToEnum<GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.Gauge>();
        ResourceInstance.ResourceTheme[theme] = colorItem.Value;
        Updated(false);
    }

    internal void NumericColor_Action(object sender, OptionItemEventArgs e)
    {
        var colorItem = (ClientControls.Ribbon.ColorButton)e.Item;
        // Same as Color_Action, except the name is parsed as a NumericIndicator component.
        var theme = colorItem.ThemeComponentName.ToEnum<GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.NumericIndicator>();
        ResourceInstance.ResourceTheme[theme] = colorItem.Value;
        Updated(false);
    }


    #endregion

    #region base CreateNavigationPaneConfig override

    public override NavigationPaneConfig CreateNavigationPaneConfig()
    {
        // When the navigation pane updates the olap source via the pivot grid we need to know which measure
        // groups are active to include the correct entities in the query.
        // Store the activate measuregroups in the linq pane config.
        var config = base.CreateNavigationPaneConfig();
        // Measure group names are worked out from the KPI's connection and query, so the
        // navigation pane can include the matching entities.
        var measureGroups = ActiveMeasureGroupsInfo.Build(ResourceInstance.Connection, ResourceInstance.Query);
        config.MeasureGroupNames = measureGroups.MeasureGroupNames;
        return config;
    }

    #endregion

    #region IExpressionTemplateEditor implementation

    public TemplateInstanceStackController TemplateInstanceStackController
    {
        // Exposes the template stack's controller as required by IExpressionTemplateEditor.
        get { return TemplateInstanceStack.Controller; }
    }

    #endregion

    #region IHasPlaceholders Implementation

    public void ExposeFaultyQueryPart(Pelvazo.Query.QueryPartDiagnosisException diagnosis)
    {
        // Passes the placeholder helper so the controller can locate the faulty part among this
        // KPI's placeholders.
        TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, _placeholderHelper);
    }

    public bool AllowTogglePlaceholders
    {
        // Placeholders can always be toggled for a KPI.
        get { return true; }
    }

    #endregion IHasPlaceholders Implemenetation

    #region IRefreshableView Implementation

    public void RefreshDataContent()
    {
        // Resource content is refreshed first, then an update is requested so the refreshed data
        // is rendered.
        ResourceInstance.RefreshResourceContent();
        this.RequestUpdate();
    }

    #endregion

    #region Client Script

    protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
    {
        get
        {
            // The client type name is this class's full name, bound to ClientID. Width and Height
            // are cast to int, so fractions are cut off and missing values become 0; for example,
            // a width of 300.7 becomes 300.
            var descriptor = new ExtractableScriptControlDescriptor(typeof(KpiView).FullName, ClientID);
            var width = (int)Width.GetValueOrDefault();
            var height = (int)Height.GetValueOrDefault();
            descriptor.AddProperty("Width", width);
            descriptor.AddProperty("Height", height);
            descriptor.AddProperty("FirstTimeLoaded", FirstTimeLoaded);
            return descriptor;
        }
    }

    #endregion
}
