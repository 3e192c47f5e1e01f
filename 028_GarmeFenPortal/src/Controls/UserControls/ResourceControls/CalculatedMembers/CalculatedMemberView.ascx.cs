/*
 * Drives the design page of a calculated member. Query placeholders edit the formula, parent,
 * measure group and drillthrough override set, while property inputs and ribbon handlers edit
 * number format, display folder and calculation order. A preview pivot table shows the result. On
 * init the view pulls services from its state pocket and builds or rebinds the placeholder helper;
 * on first load it also stores a cell set for the pivot table and validates the parent and measure
 * group. Ribbon handlers write straight to the resource, mark it unsaved and the option provider
 * dirty, and ask the preview to update, while UpdateResource and PopulateControlValues move values
 * between the classic inputs and the resource.
 */
using GarmeFen.Core.Security;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Portal.Modules;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;
using Pelvazo.UI.OptionItems;
using NumberFormat = Pelvazo.Olap.NumberFormat;
using System.Globalization;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.Query;
using Microsoft.AnalysisServices.AdomdClient;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Text;
using GarmeFen.Core.Localization;
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CalculatedMembers;

/// <summary>
/// The primary constructor is empty; all state comes from ResourceInstance, the state pocket and
/// the services resolved during init.
/// </summary>
public class CalculatedMemberView(): InteractiveResourceControl<PelvazoCalculatedMember>, IExpressionTemplateEditor, IHasPlaceholders, IRefreshableView
{
    /// <summary>
    /// Empty list that CalculatedMemberResourceView also reads as its resource style sheets.
    /// </summary>
    public static IEnumerable<string> StyleSheets { get; } = [];



    public override IEnumerable<string> ResourceStyleSheets => StyleSheets;



    /// <summary>
    /// Looked up on every access by this control's state pocket key; nothing is held in a field.
    /// </summary>
    protected CalculatedMemberOptionProvider MyOptionProvider => OptionProviderService.FromStatePocketKey<CalculatedMemberOptionProvider>(StatePocket.StatePocketKey);



    /// <summary>
    /// Filled by ExposeFaultyQueryPart when the query design panel is on, and sent to the client as
    /// InitialQueryActions by ScriptControlDescriptor.
    /// </summary>
    private readonly ActionCollection _initialQueryActions = [];

    /// <summary>
    /// Built or rebound by InitializePlaceholderHelper on every init and on connection change; most
    /// methods below assume it is set.
    /// </summary>
    private CalculatedMemberQueryPlaceholderHelper _placeholderHelper;
    private IQueryDiagnosisContainerFactory _queryDiagnosisContainerFactory;
    private IOrganizationScopedProfile _profile;

    protected TemplateInstanceStack TemplateInstanceStack;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divQueryPlaceholders;
    protected QueryPlaceholder parentQueryPlaceholder;
    protected QueryPlaceholder measureGroupPlaceholder;
    protected QueryPlaceholder overrideSetPlaceholder;
    protected System.Web.UI.HtmlControls.HtmlTableCell tdPlaceholderBin;
    protected DesignPlaceholderBin queryPlaceholderBin;
    protected QueryPlaceholder membersPlaceholder;
    protected System.Web.UI.HtmlControls.HtmlTable propertiesTable;
    protected System.Web.UI.WebControls.Label FormatLabel;
    protected System.Web.UI.WebControls.TextBox Format;
    protected System.Web.UI.WebControls.Label DisplayFolderLabel;
    protected System.Web.UI.WebControls.TextBox DisplayFolder;
    protected System.Web.UI.WebControls.Label CalculationOrderLabel;
    protected JavaScriptBootstrap calculationOrderBootstrap;
    protected System.Web.UI.WebControls.HiddenField CalculationOrderHiddenField;
    protected PivotTableInteractive pivotTable;



    protected override void OnInitSafe(EventArgs e)
    {
        base.OnInitSafe(e);

        // Resolves the diagnosis factory and organization profile for this state pocket;
        // ValidateMeasureGroup and the profile checks below read these fields, so this must run
        // first.
        FakeInjection.ForStatePocket(StatePocketKey).With(delegate (IQueryDiagnosisContainerFactory queryDiagnosisContainerFactory, IOrganizationScopedProfile profile)
        {
            _queryDiagnosisContainerFactory = queryDiagnosisContainerFactory;
            _profile = profile;
        });

        // Must run before the first-load block, which reads CalcMemberQuery from the helper.
        InitializePlaceholderHelper();

        if (FirstTimeLoaded)
        {
            ControlElementStates.DesignPlaceholdersVisible = true;

            // The pivot table reads its data through a memory resource reference stored under the
            // session key in its own child state pocket; RefreshDataContent later reads this entry
            // back as a CalculatedMemberCellSet.
            var cellSet = new CalculatedMemberCellSet(ResourceInstance, _placeholderHelper.CalcMemberQuery);
            StaticStatePocketProvider.GetOrCreate(this.GetChildStatePocketKey(pivotTable))[ResourceSessionExtensions.ResourceReferenceSessionKey] = new MemoryResourceReference(cellSet);

            ValidateParent();
            ValidateMeasureGroup();
        }

        // The classic placeholder block and the query design panel are mutually exclusive, and the
        // stack controller is told which one is in use.
        divQueryPlaceholders.Visible = !(_profile.Options.IsUsingQueryDesignPanel());
        this.TemplateInstanceStackController.UsingQueryDesignPanel = _profile.Options.IsUsingQueryDesignPanel();

        // Classic property inputs are hidden under the new calc member design panel;
        // UpdateResource skips reading them in that case.
        propertiesTable.Visible = !(_profile.Options.IsUsingNewCalcMemberDesignPanel());

        // The preview table is bound to its child pocket, scoped to this resource's styles, and
        // has no ribbon, no modules and no sorting.
        pivotTable.ControllerStatePocketKey = this.GetChildStatePocketKey(pivotTable);
        pivotTable.ContentBlockId = Helpers.StyleSheets.StatePocketResourceContentStyleSheetFactory.ClassRestriction(StatePocketKey);
        pivotTable.OptionProvider.RibbonOptions = PivotTableRibbonOptions.None;
        pivotTable.EnabledModules = PivotTableModules.None;
        pivotTable.PivotTableOptions = PivotTableOptions.DisableSorting;

        // Pushed on every init, so the preview and the hidden field match the resource after each
        // postback.
        SetPivotTableNumberFormat(ResourceInstance.NumberFormat);

        CalculationOrderHiddenField.Value = ResourceInstance.CalculationOrder.ToString();

        MyOptionProvider.Bind(this);
    }



    /// <summary>
    /// Does nothing without a measure group or a queryable connection. A failed diagnosis is raised
    /// as a query error event, and ADOMD exceptions are caught without further action.
    /// </summary>
    private void ValidateMeasureGroup()
    {
        try
        {
            if (ResourceInstance.MeasureGroup != null && ResourceInstance.Connection.CanQuery())
            {
                var queryDiagnosis = _queryDiagnosisContainerFactory.ForSetList(new(ResourceInstance.MeasureGroup), ResourceInstance.Connection);

                // Throwing turns a failed diagnosis into the QueryPartDiagnosisException caught
                // below, so it reaches the event manager.
                queryDiagnosis.ThrowOnDiagnosisFailure = true;
                queryDiagnosis.DoNotRecurseOnReferenceTemplates = true;

                queryDiagnosis.Diagnose(ResourceInstance.MeasureGroup);
            }
        }
        catch (QueryPartDiagnosisException ex)
        {
            EventManager.Current.InvokeQueryError(this, ex);
        }
        catch (AdomdException) { }
    }



    /// <summary>
    /// Wraps the parent set component in a one-entry set list and validates it on the connection;
    /// errors are handled as in ValidateMeasureGroup.
    /// </summary>
    private void ValidateParent()
    {
        try
        {
            if (ResourceInstance.ParentSetComponent != null && ResourceInstance.Connection.CanQuery())
            {
                QueryHelper.ValidateSetList(new(new SetComponentContainerSet(ResourceInstance.ParentSetComponent.Value)), ResourceInstance.Connection);
            }
        }
        catch (QueryPartDiagnosisException ex)
        {
            EventManager.Current.InvokeQueryError(this, ex);
        }
        catch (AdomdException) { }
    }



    /// <summary>
    /// Each item's value and id suffix are the preset's numeric value in invariant culture, and the
    /// item equal to the resource's order is checked; a preset whose value is 10 gives value "10"
    /// and is checked when CalculationOrder is 10.
    /// </summary>
    private void PopulateCalculationOrder()
    {
        List<PelvazoOptionItem> items = new();

        foreach (var calculationOrder in EnumExtensions.AllEnumValuesAsT<PresetCalculationOrder>())
        {
            string value = ((uint)calculationOrder).ToString(CultureInfo.InvariantCulture);

            items.Add(new()
            {
                Name = typeof(OptionItemTypes.ClientComboBox.ComboBoxItem),
                Value = value,
                Text = calculationOrder.GetLocalized(),
                ToolTip = calculationOrder.GetLocalizedDescription(),
                Enabled = true,
                Checked = (uint)calculationOrder == ResourceInstance.CalculationOrder,
                IdSuffix = value,
                Size = OptionItemSize.VerySmall
            });
        }

        // Value holds the current order even when it matches no preset, in which case no item is
        // checked.
        ClientControls.ComboBox comboBox = new()
        {
            Id = "CalculationOrder",
            MultipleSelections = false,
            ReadOnly = false,
            Value = ResourceInstance.CalculationOrder.ToString(CultureInfo.InvariantCulture),
            Items = items,
            Attributes = new[] { "calculationOrder" }
        };

        calculationOrderBootstrap.ClientType = typeof(ClientControls.ComboBox);
        calculationOrderBootstrap.Options = comboBox;
    }



    protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
    {
        // Bound just before rendering, after this request's event handlers have changed the query
        // parts.
        _placeholderHelper.BindPlaceholders();

        base.OnPreRenderWhenRenderingSafe(e);
    }



    /// <summary>
    /// Classic Format box: marks unsaved, reads all classic inputs back through UpdateResource,
    /// then refreshes the preview.
    /// </summary>
    protected void Format_TextChanged(object sender, EventArgs e)
    {
        ResourceInstance.MarkAsUnsaved();

        UpdateResource();
        pivotTable.RequestUpdate();
    }



    /// <summary>
    /// A value Enum.TryParse accepts sets the format type, and a value it rejects is stored as a
    /// custom format string.
    /// </summary>
    public void NumberFormat_Changed(object sender, OptionItemEventArgs e)
    {
        NumberFormatType numberFormat;
        if (Enum.TryParse(e.Item.Value, out numberFormat))
        {
            // Switching from General to Custom seeds the custom format from the cube's default
            // measure format, or from "General Number" when there is none.
            if (numberFormat == NumberFormatType.Custom &&
                ResourceInstance.NumberFormat.FormatType == NumberFormatType.General)
            {
                // With no connection there is no cube definition, so the fallback format is used.
                var cubeDefinition = ResourceInstance.Connection != null
                    ? CubeDefinitionFactory.GetCubeDef(ResourceInstance.Connection)
                    : null;
                string measureDefaultFormat = cubeDefinition?.DefaultMeasure?.DefaultFormat;
                string mdxFormat = measureDefaultFormat ?? "General Number";

                string customFormat = mdxFormat
                    .ToNumberFormat()
                    .FormatStringForCustom;

                ResourceInstance.NumberFormat.CustomFormat = customFormat;
            }

            ResourceInstance.NumberFormat.FormatType = numberFormat;
        }
        else
        {
            ResourceInstance.NumberFormat.FormatType = NumberFormatType.Custom;
            ResourceInstance.NumberFormat.CustomFormat = e.Item.Value;
        }

        ResourceInstance.MarkAsUnsaved();
        MyOptionProvider.MarkAsDirty();

        pivotTable.RequestUpdate();
    }



    public void DisplayUnits_Changed(object sender, OptionItemEventArgs e)
    {
        DisplayUnitType displayUnits;
        // Values that do not parse leave the resource untouched and unmarked.
        if (Enum.TryParse(e.Item.Value, out displayUnits))
        {
            ResourceInstance.NumberFormat.DisplayUnits = displayUnits;

            ResourceInstance.MarkAsUnsaved();
            MyOptionProvider.MarkAsDirty();

            pivotTable.RequestUpdate();
        }
    }



    public void DecimalPlaces_Changed(object sender, OptionItemEventArgs e)
    {
        // Only a spin edit item carries the digit count; other items are ignored.
        if (e.Item is ClientControls.Ribbon.SpinEdit spinEdit)
        {
            ResourceInstance.NumberFormat.NumberDecimalDigits = spinEdit.IntValue;

            ResourceInstance.MarkAsUnsaved();
            MyOptionProvider.MarkAsDirty();

            pivotTable.RequestUpdate();
        }
    }



    public void CurrencySymbol_Changed(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.NumberFormat.CurrencySymbol = e.Item.Value;

        ResourceInstance.MarkAsUnsaved();
        MyOptionProvider.MarkAsDirty();

        pivotTable.RequestUpdate();
    }



    public void CustomNumberFormat_Changed(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.NumberFormat.CustomFormat = e.Item.Value;

        ResourceInstance.MarkAsUnsaved();
        MyOptionProvider.MarkAsDirty();

        pivotTable.RequestUpdate();
    }



    public void RedNegativesFormat_Changed(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.NumberFormat.HasRedNegatives = e.Item.Checked;

        ResourceInstance.MarkAsUnsaved();
        MyOptionProvider.MarkAsDirty();

        pivotTable.RequestUpdate();
    }



    /// <summary>
    /// Marks the change but does not ask the preview to update.
    /// </summary>
    public void DisplayFolder_Changed(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.DisplayFolder.Value = e.Item.Value;

        MyOptionProvider.MarkAsDirty();
        ResourceInstance.MarkAsUnsaved();
    }



    public void CalculationOrder_Changed(object sender, OptionItemEventArgs e)
    {
        // Empty, negative or non-numeric text falls back to calculation order 0.
        ResourceInstance.CalculationOrder = uint.TryParse(e.Item.Value, out uint calcOrder) ? calcOrder : 0;

        ResourceInstance.MarkAsUnsaved();
        MyOptionProvider.MarkAsDirty();

        pivotTable.RequestUpdate();
    }



    public void PromptOnImport_Action(object sender, OptionItemEventArgs e)
    {
        // Only the resource is marked unsaved; the option provider is not marked dirty.
        ResourceInstance.PromptOnImport = e.Item.Checked;
        ResourceInstance.MarkAsUnsaved();
    }



    public void DefaultDeployAction_Action(object sender, OptionItemEventArgs e)
    {
        ResourceInstance.DefaultDeployAction = e.Item.Value.ToEnum<DeployAction>();

        ResourceInstance.MarkAsUnsaved();
        MyOptionProvider.MarkAsDirty();
    }



    private void InitializePlaceholderHelper()
    {
        // On first load with no helper, a new helper registers the four page placeholders and
        // lists them in the query design view state. A caption placeholder is added only when
        // dynamic captions are switched on.
        if (FirstTimeLoaded && _placeholderHelper == null)
        {
            _placeholderHelper = new(StatePocket, ResourceInstance.Connection, TemplateInstanceStack.Controller, ResourceInstance.PlaceholderSizes);

            var formulaPlaceholder = _placeholderHelper.AddFormulaQueryPlaceholder(membersPlaceholder);
            var drillthroughOverrideSetPlaceholder = _placeholderHelper.AddDrillthroughOverrideSetQueryPlaceholder(overrideSetPlaceholder);
            var parentPlaceholder = _placeholderHelper.AddParentQueryPlaceholder(parentQueryPlaceholder);
            // The local shadows the field, hence this.measureGroupPlaceholder for the page
            // control.
            var measureGroupPlaceholder = _placeholderHelper.AddMeasureGroupQueryPlaceholder(this.measureGroupPlaceholder);

            // setup the query design
            CalculatedMemberViewState.QueryDesign
                .SetStackControllerStatePocketKey(TemplateInstanceStackController.StatePocket.StatePocketKey)
                .AddPlaceholder(_placeholderHelper, formulaPlaceholder, CalculatedMemberText.Label_Formula)
                .AddPlaceholder(_placeholderHelper, parentPlaceholder, CalculatedMemberText.Label_Parent, CalculatedMemberText.Description_Parent)
                .AddPlaceholder(_placeholderHelper, measureGroupPlaceholder, CalculatedMemberText.Label_MeasureGroup, CalculatedMemberText.Description_MeasureGroup)
                .AddPlaceholder(_placeholderHelper, drillthroughOverrideSetPlaceholder, CalculatedMemberText.Label_DrillthroughOverrideSet);

            if (CoreSwitch.CalculatedMemberDynamicCaptions.Enabled)
            {
                // The caption gets a newly created placeholder object rather than a page control.
                var captionPlaceholder = _placeholderHelper.AddCaptionQueryPlaceholder(new());
                CalculatedMemberViewState.QueryDesign
                    .AddPlaceholder(_placeholderHelper,
                                    captionPlaceholder,
                                    CalculatedMemberText.Label_Caption,
                                    longCaption: CalculatedMemberText.Description_Caption);
            }
        }
        else
        {
            // Otherwise the helper is restored from the state pocket and rebound to this request's
            // page controls, which WebForms recreates on each postback.
            _placeholderHelper = new(StatePocket);
            _placeholderHelper.UpdateQueryPlaceholders([
                membersPlaceholder,
                overrideSetPlaceholder,
                parentQueryPlaceholder,
                measureGroupPlaceholder,
            ]);
        }

        // Set on both paths, so a connection change reaches the helper.
        _placeholderHelper.Connection = ResourceInstance.Connection;
    }



    /// <summary>
    /// Base fields go first, then the classic inputs when the new panel is off, then the helper
    /// writes the query parts.
    /// </summary>
    public override void UpdateResource()
    {
        base.UpdateResource();

        if (_profile.Options.IsUsingNewCalcMemberDesignPanel() == false)
        {
            ResourceInstance.NumberFormat = MdxFormatString.ToNumberFormat(Format.Text);
            ResourceInstance.DisplayFolder = new(DisplayFolder.Text);
            ResourceInstance.CalculationOrder = TryGetValueFromString(CalculationOrderHiddenField.Value);
        }
        _placeholderHelper.UpdateResource();
    }



    /// <summary>
    /// Example: "5" gives 5, while "", "-1" or "abc" gives the default 0.
    /// </summary>
    private static uint TryGetValueFromString(string input, uint defaultValue = 0)
    {
        if (input.IsNullOrEmpty()) return defaultValue;
        if (uint.TryParse(input, out uint result)) return result;
        return defaultValue;
    }



    /// <summary>
    /// Reverse of UpdateResource for the classic inputs: a General format shows an empty box, and
    /// any other type shows its custom format string.
    /// </summary>
    internal override void PopulateControlValues()
    {
        Format.Text = (ResourceInstance.NumberFormat.FormatType != NumberFormatType.General)
            ? ResourceInstance.NumberFormat.FormatStringForCustom
            : string.Empty;

        DisplayFolder.Text = ResourceInstance.DisplayFolder?.Value;

        PopulateCalculationOrder();
        UpdatePivotTableQuery();
        SetPivotTableNumberFormat(ResourceInstance.NumberFormat);
    }



    /// <summary>
    /// Finds the calculated member part in the preview query by the helper's guid and points it at
    /// the current resource and name. The query must be an MdxQuery containing that part, or the
    /// casts throw.
    /// </summary>
    private void UpdatePivotTableQuery()
    {
        var mdxQuery = (MdxQuery)pivotTable.Controller.ResourceInstance.Query;
        var calculatedMemberInstance = (PelvazoCalculatedMemberInstance)mdxQuery.FindQueryPart(_placeholderHelper.CalculatedMemberInstanceGuid);

        calculatedMemberInstance.Name = ResourceInstance.Name;
        calculatedMemberInstance.CalculatedMemberResource = new(ResourceInstance);
    }



    private void SetPivotTableNumberFormat(NumberFormat numberFormat)
    {
        pivotTable.Controller.ResourceInstance.DefaultNumberFormat = numberFormat;
    }



    /// <summary>
    /// After saving, the template stack is cleared, the controls are refilled from the saved
    /// resource and the view re-renders.
    /// </summary>
    internal override void OnSaveCompleted()
    {
        base.OnSaveCompleted();
        TemplateInstanceStackController.DiscardEntireStack();
        PopulateControlValues();
        this.RequestUpdate();
    }



    /// <summary>
    /// Rebinds the placeholder helper so it carries the resource's new connection.
    /// </summary>
    internal override void ConnectionChanged()
    {
        InitializePlaceholderHelper();
        this.RequestUpdate();
    }



    /// <summary>
    /// The cast requires this control's view state to be a calculated member query design state.
    /// </summary>
    private QueryDesignViewState<PelvazoCalculatedMember> CalculatedMemberViewState => (QueryDesignViewState<PelvazoCalculatedMember>)ResourceViewState;

    public TemplateInstanceStackController TemplateInstanceStackController => TemplateInstanceStack.Controller;

    /// <summary>
    /// With the design panel, the diagnosis actions are queued for the client script; otherwise the
    /// stack controller exposes the faulty part directly.
    /// </summary>
    public void ExposeFaultyQueryPart(QueryPartDiagnosisException diagnosis)
    {
        if (_profile.Options.IsUsingQueryDesignPanel())
        {
            _initialQueryActions.Actions.AddRange(TemplateInstanceStackController.FetchQueryDiagnosis(_placeholderHelper, diagnosis));
        }
        else
        {
            TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, _placeholderHelper);
        }
    }

    // IHasPlaceholders
    public bool AllowTogglePlaceholders => false;



    /// <summary>
    /// The cell set is read back from the pivot table's child state pocket, where OnInitSafe stored
    /// it.
    /// </summary>
    public void RefreshDataContent()
    {
        // reload the resource on the cellset, to reset dynamic connections
        ((CalculatedMemberCellSet)this.GetChildStatePocketKey(pivotTable).GetResourceReferenceFromSession().ResourceForWrite).RefreshResourceContent();
        this.RequestUpdate();
    }
    


    protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
    {
        get
        {
            var descriptor = new ExtractableScriptControlDescriptor(typeof(CalculatedMemberView).FullName, ClientID);

            // Gives the client script the ids of the pivot table, template stack and calculation
            // order hidden field.
            descriptor.AddProperty("PivotTableId", pivotTable.ClientID);
            descriptor.AddProperty("TemplateInstanceStackId", TemplateInstanceStack.ClientID);
            descriptor.AddProperty("CalculationOrderHiddenFieldId", CalculationOrderHiddenField.ClientID);

            // send all query actions to client control, and make use of reactions on client side
            // because of the reason that reactions will find the faulty query
            // part by the query guid
            descriptor.AddScriptProperty("InitialQueryActions", _initialQueryActions.AsEnumerable().PelvazoToClientJson());
            
            return descriptor;
        }
    }
}
