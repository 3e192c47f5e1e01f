/*
 * Edits a named set in a design view: a placeholder helper holds the set's rows query and its
 * parent hierarchy placeholder, and a read-only pivot table previews the set through a cell set
 * kept in the pivot table's child state pocket. OnInitSafe builds the helper from the resource on
 * the first load and registers both placeholders with the query design; on later requests it
 * rebuilds the helper from the state pocket. The Home tab actions write to the resource and mark
 * it unsaved, saving discards the template stack, and a connection change rebuilds the helper.
 * Query diagnoses are either queued as client actions sent through the script descriptor or
 * exposed at once, depending on the profile's query design panel option.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.ViewStates;
using Pelvazo.JsonSerialization;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets;

/// <summary>
/// Design view for a named set (NamedSetResourceView's NamedSets/NamedSetView.ascx), written from its callers on the
/// calculated member view's pattern: query placeholders for the set's members (the rows axis of an analysis query,
/// NamedSetQueryPlaceholderHelper) and its parent hierarchy, and a pivot table previewing the set (NamedSetCellSet);
/// NamedSetOptionProvider's Home tab maps prompt-on-import and the default deploy action here.
/// </summary>
public class NamedSetView : InteractiveResourceControl<PelvazoNamedSet>, IExpressionTemplateEditor, IHasPlaceholders, IRefreshableView
{
    public static IEnumerable<string> StyleSheets { get; } = [];

    public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

    protected NamedSetOptionProvider MyOptionProvider => OptionProviderService.FromStatePocketKey<NamedSetOptionProvider>(StatePocket.StatePocketKey);

    /// <summary>
    /// Filled by ExposeFaultyQueryPart when the query design panel is in use, then serialized as
    /// InitialQueryActions by ScriptControlDescriptor, so it must be filled before that getter
    /// runs.
    /// </summary>
    private readonly ActionCollection _initialQueryActions = new();

    private NamedSetQueryPlaceholderHelper _placeholderHelper;
    /// <summary>
    /// Assigned by the injection callback in OnInitSafe; null until then, yet OnInitSafe and
    /// ExposeFaultyQueryPart read its options.
    /// </summary>
    private IOrganizationScopedProfile _profile;

    protected TemplateInstanceStack TemplateInstanceStack;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divQueryPlaceholders;
    protected QueryPlaceholder membersPlaceholder;
    protected QueryPlaceholder parentHierarchyPlaceholder;
    protected DesignPlaceholderBin queryPlaceholderBin;
    protected PivotTableInteractive pivotTable;

    /// <summary>
    /// Wires services, builds or restores the placeholder helper and configures the preview; the preview cell set is
    /// stored once, in the pivot table's child state pocket, over the helper's query.
    /// </summary>
    protected override void OnInitSafe(EventArgs e)
    {
        base.OnInitSafe(e);

        // The lines below read _profile, so they rely on this callback having set it.
        FakeInjection.ForStatePocket(StatePocketKey).With(delegate (IOrganizationScopedProfile profile)
        {
            _profile = profile;
        });

        // Has to come before the first-load block, which reads the helper's AnalysisQuery.
        InitializePlaceholderHelper();

        if (FirstTimeLoaded)
        {
            ControlElementStates.DesignPlaceholdersVisible = true;

            var cellSet = new NamedSetCellSet(ResourceInstance, _placeholderHelper.AnalysisQuery);
            // RefreshDataContent reads this entry back from the same child pocket key and casts it
            // to NamedSetCellSet, so the key and the type must stay in step.
            StaticStatePocketProvider.GetOrCreate(this.GetChildStatePocketKey(pivotTable))[ResourceSessionExtensions.ResourceReferenceSessionKey] = new MemoryResourceReference(cellSet);
        }

        // The inline placeholder div shows only when the design panel is off; the stack controller
        // gets the same flag.
        divQueryPlaceholders.Visible = !_profile.Options.IsUsingQueryDesignPanel();
        TemplateInstanceStackController.UsingQueryDesignPanel = _profile.Options.IsUsingQueryDesignPanel();

        pivotTable.ControllerStatePocketKey = this.GetChildStatePocketKey(pivotTable);
        pivotTable.ContentBlockId = Helpers.StyleSheets.StatePocketResourceContentStyleSheetFactory.ClassRestriction(StatePocketKey);
        // No ribbon, no modules and no sorting keep the preview read-only.
        pivotTable.OptionProvider.RibbonOptions = PivotTableRibbonOptions.None;
        pivotTable.EnabledModules = PivotTableModules.None;
        pivotTable.PivotTableOptions = PivotTableOptions.DisableSorting;

        MyOptionProvider.Bind(this);
    }

    protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
    {
        // Binding happens at pre-render, after event handlers such as ConnectionChanged may have
        // rebuilt the helper.
        _placeholderHelper.BindPlaceholders();

        base.OnPreRenderWhenRenderingSafe(e);
    }

    public void PromptOnImport_Action(object sender, OptionItemEventArgs e)
    {
        // Only the resource is marked unsaved here; DefaultDeployAction also marks the option
        // provider dirty.
        ResourceInstance.PromptOnImport = e.Item.Checked;
        ResourceInstance.MarkAsUnsaved();
    }

    public void DefaultDeployAction_Action(object sender, OptionItemEventArgs e)
    {
        // The item's string value is converted to a DeployAction.
        ResourceInstance.DefaultDeployAction = e.Item.Value.ToEnum<DeployAction>();

        ResourceInstance.MarkAsUnsaved();
        MyOptionProvider.MarkAsDirty();
    }

    /// <summary>
    /// On first load creates the helper over the resource with both placeholders and registers them with the query
    /// design; otherwise rebuilds it from the state pocket and rebinds the placeholder controls.
    /// </summary>
    private void InitializePlaceholderHelper()
    {
        // A second call in a first-load request, as from ConnectionChanged, finds the helper
        // already set and takes the else branch, so it rebuilds from the state pocket instead of
        // adding the placeholders twice.
        if (FirstTimeLoaded && _placeholderHelper == null)
        {
            _placeholderHelper = new(ResourceReference, StatePocket, TemplateInstanceStack.Controller, ResourceInstance.PlaceholderSizes);

            // The members placeholder feeds the rows axis of the helper's query.
            var setPlaceholder = _placeholderHelper.AddSetListQueryPlaceholder(membersPlaceholder, CellSetPlaceholderType.Rows);
            var parentPlaceholder = _placeholderHelper.AddQueryPartQueryPlaceholder(parentHierarchyPlaceholder);

            NamedSetViewState.QueryDesign
                .SetStackControllerStatePocketKey(TemplateInstanceStackController.StatePocket.StatePocketKey)
                .AddPlaceholder(_placeholderHelper, setPlaceholder, ResourceControlText.Label_NamedSet)
                .AddPlaceholder(_placeholderHelper, parentPlaceholder, NamedSetText.Label_ParentHierarchy);
        }
        else
        {
            _placeholderHelper = new(StatePocket);
            _placeholderHelper.UpdateQueryPlaceholders(membersPlaceholder, parentHierarchyPlaceholder);
        }

        // This is set on both branches, so a rebuilt helper always picks up the resource's current
        // connection.
        _placeholderHelper.Connection = ResourceInstance.Connection;
    }

    /// <summary>
    /// Nothing is copied here; the placeholder controls are bound from the helper at pre-render.
    /// </summary>
    internal override void PopulateControlValues()
    {
    }

    internal override void OnSaveCompleted()
    {
        base.OnSaveCompleted();
        TemplateInstanceStackController.DiscardEntireStack();
        this.RequestUpdate();
    }

    internal override void ConnectionChanged()
    {
        // Rebuilding takes the new connection through the assignment at the end of
        // InitializePlaceholderHelper.
        InitializePlaceholderHelper();
        this.RequestUpdate();
    }

    /// <summary>
    /// The cast throws if the view state is not a query design view state of a named set.
    /// </summary>
    private QueryDesignViewState<PelvazoNamedSet> NamedSetViewState => (QueryDesignViewState<PelvazoNamedSet>)ResourceViewState;

    public TemplateInstanceStackController TemplateInstanceStackController => TemplateInstanceStack.Controller;

    public void ExposeFaultyQueryPart(QueryPartDiagnosisException diagnosis)
    {
        // With the design panel, the diagnosis becomes queued client actions; without it, the
        // stack controller shows the faulty part directly.
        if (_profile.Options.IsUsingQueryDesignPanel())
        {
            _initialQueryActions.Actions.AddRange(TemplateInstanceStackController.FetchQueryDiagnosis(_placeholderHelper, diagnosis));
        }
        else
        {
            TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, _placeholderHelper);
        }
    }

    public bool AllowTogglePlaceholders => false;

    public void RefreshDataContent()
    {
        // reload the resource on the cellset, to reset dynamic connections
        ((NamedSetCellSet)this.GetChildStatePocketKey(pivotTable).GetResourceReferenceFromSession().ResourceForWrite).RefreshResourceContent();
        // An update is requested so the preview reloads with the refreshed content.
        this.RequestUpdate();
    }

    protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
    {
        get
        {
            var descriptor = new ExtractableScriptControlDescriptor(typeof(NamedSetView).FullName, ClientID);

            // The client gets the pivot table's and the stack's client ids, and the queued query
            // actions as JSON.
            descriptor.AddProperty("PivotTableId", pivotTable.ClientID);
            descriptor.AddProperty("TemplateInstanceStackId", TemplateInstanceStack.ClientID);
            descriptor.AddScriptProperty("InitialQueryActions", _initialQueryActions.AsEnumerable().PelvazoToClientJson());

            return descriptor;
        }
    }
}
