/*
 * Server-side half of a script-driven tree. It builds a container with an optional search box and
 * refresh button, a layout table around the tree div, and an update panel holding a hidden button
 * and two hidden fields. At PreRender it registers with the ScriptManager, which then asks
 * GetScriptDescriptors for the client ids, the population strategy and the display options. When
 * the hidden button posts back, PostbackTrigger_Click reads the hidden fields and raises NodeClick
 * for a Click event. PopulationStrategy must be set before descriptors are requested, and OnInit
 * must have run so the URL resolver is present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Modules;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls;

public class TreeView : BaseControl, IScriptControl
{
    /// <summary>
    /// This is the outer div; its ClientID serves as both the script component id and
    /// JavaScriptVariableName.
    /// </summary>
    private HtmlGenericControl _divContainer;
    /// <summary>
    /// Holds the hidden button and fields; ChildrenAsTriggers lets the button inside it trigger the
    /// panel.
    /// </summary>
    private PelvazoUpdatePanel _postbackUpdatePanel;
    private Button _postbackTrigger;
    /// <summary>
    /// Both hidden fields are read in PostbackTrigger_Click, and their client ids are sent in
    /// GetScriptDescriptors.
    /// </summary>
    private HiddenField _eventType;
    private HiddenField _eventSourceNodeId;
    private HtmlGenericControl _imgRefresh;
    private TextBox _searchBox;
    private HtmlGenericControl _divTree;

    public event EventHandler<TreeViewEventArgs> NodeClick;

    public Pelvazo.Web.Core.Controls.TreeViews.ITreeNodePopulationStrategy PopulationStrategy { get; set; }

    /// <summary>
    /// Passed unchanged to the client; the default is one level per population call.
    /// </summary>
    public int LevelsToPopulatePerCall { get; set; } = 1;
    public bool EnsureVisibleChildrenPopulated { get; set; } = true;
    public int LevelsInitiallyExpanded { get; set; }
    private bool _collapseOnClearSearch = true;
    public bool CollapseOnClearSearch { get { return _collapseOnClearSearch; } set { _collapseOnClearSearch = value; } }
    private IContentUrlResolver _urlResolver;

    /// <summary>
    /// Sent as the search box id only when ShowSearchBox is false; otherwise the generated box's id
    /// is used.
    /// </summary>
    public string SearchFieldClientId { get; set; }
    public string SearchIconClientId { get; set; }

    public bool ShowSearchBox { get; set; } = true;
    public bool ShowRefreshButton { get; set; } = true;

    private bool _recurseClientSideFilter = true;
    public bool RecurseClientSideFilter { get { return _recurseClientSideFilter; } set { _recurseClientSideFilter = value; } }

    /// <summary>
    /// EnsureChildControls comes first because _divContainer only exists after CreateChildControls.
    /// </summary>
    public override string JavaScriptVariableName
    {
        get
        {
            EnsureChildControls();
            return _divContainer.ClientID;
        }
    }

    protected override void CreateChildControls()
    {
        base.CreateChildControls();

        _divTree = new HtmlGenericControl("div") { ID = "divTree" };

        _postbackTrigger = new Button() { ID = "postbackTrigger" };
        // display:none keeps the button out of view while it stays in the page for script to
        // click.
        _postbackTrigger.Style["display"] = "none";
        _postbackTrigger.Click += PostbackTrigger_Click;

        _eventType = new HiddenField() { ID = "eventType" };
        _eventSourceNodeId = new HiddenField() { ID = "eventSourceNodeId" };
        
        _divContainer = new HtmlGenericControl("div") { ID = "divContainer" };
        _divContainer.Attributes.Add("class", "TreeView");
        _divContainer.Style["overflow"] = "auto";

        _postbackUpdatePanel = new PelvazoUpdatePanel { ID = "upEvents", ChildrenAsTriggers = true };
        _postbackUpdatePanel.ContentTemplateContainer.Controls.Add(_postbackTrigger);
        _postbackUpdatePanel.ContentTemplateContainer.Controls.Add(_eventType);
        _postbackUpdatePanel.ContentTemplateContainer.Controls.Add(_eventSourceNodeId);

        // The container goes in first; its children are then appended as search box, refresh
        // button, layout table and update panel, which sets their markup order.
        this.Controls.Add(_divContainer);

        if (this.ShowSearchBox)
        {
            // The tooltip is chosen from RecurseClientSideFilter here, so that property must be
            // set before child controls are created.
            _searchBox = new TextBox() { ID = "searchBox", CssClass = "TreeViewSearchBox ui-input-box", ToolTip = RecurseClientSideFilter ? UserControls.UserControlText.ToolTip_SearchRecursive : UserControls.UserControlText.ToolTip_SearchChildrenOnly };
            _divContainer.Controls.Add(_searchBox);
        }
        if (this.ShowRefreshButton)
        {
            _imgRefresh = new HtmlGenericControl("span");
            _imgRefresh.Attributes["class"] = "TreeViewRefreshButton i-pages-images-refresh";
            _imgRefresh.Attributes["title"] = ResourceControlText.Label_Refresh;
            // Clicking calls Refresh on the client object named by JavaScriptObjectName.
            _imgRefresh.Attributes["onclick"] = this.JavaScriptObjectName() + ".Refresh();";
            _divContainer.Controls.Add(_imgRefresh);
        }

        // A full-width, one-row, one-cell table with no padding or spacing that only wraps the
        // tree div.
        HtmlTable tbLayout = new HtmlTable();
        tbLayout.Style["width"] = "100%";
        tbLayout.CellPadding = tbLayout.CellSpacing = 0;

        HtmlTableRow rowBlank = new HtmlTableRow();
        HtmlTableCell cellOuter = new HtmlTableCell();

        tbLayout.Controls.Add(rowBlank);
        rowBlank.Controls.Add(cellOuter);

        cellOuter.Controls.Add(_divTree);

        _divContainer.Controls.Add(tbLayout);
        _divContainer.Controls.Add(_postbackUpdatePanel);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Fills _urlResolver through the callback; GetScriptDescriptors dereferences it, so this
        // must have happened before descriptors are requested.
        FakeInjection.Construct.With<IContentUrlResolver>(urlResolver => _urlResolver = urlResolver);
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Registering here makes the ScriptManager ask this control for its references and
        // descriptors while the page renders.
        ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
        ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
    }

    /// <summary>
    /// Only the Click event type is handled; any other value, or no NodeClick subscriber, leaves
    /// the postback without an event. NodeId is the raw string from the hidden field.
    /// </summary>
    private void PostbackTrigger_Click(object sender, EventArgs e)
    {
        // If there was some activity on the client, raise the event
        if (_eventType.Value == EventNames.Click && NodeClick != null)
        {
            NodeClick(this, new TreeViewEventArgs
            {
                NodeId = _eventSourceNodeId.Value
            });
        }
    }

    #region IScriptControl Members

    /// <summary>
    /// Yields nothing, so this control adds no script reference of its own.
    /// </summary>
    public IEnumerable<ScriptReference> GetScriptReferences()
    {
        yield break;
    }

    public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
    {
        // Checked first because every strategy property below is read from it; without one, the
        // request for descriptors throws.
        if (PopulationStrategy == null)
        {
            throw new InvalidOperationException("No population strategy specified for this TreeView.");
        }

        ScriptControlDescriptor descriptor = this.ScriptControlDescriptor;

        descriptor.AddProperty("TreeContainerId", _divTree.ClientID);
        // When ShowSearchBox is false, _searchBox was never created, so the externally supplied
        // SearchFieldClientId is sent instead, possibly null.
        descriptor.AddProperty("SearchBoxId", ShowSearchBox ? _searchBox.ClientID : SearchFieldClientId);
        descriptor.AddProperty("SearchIconId", SearchIconClientId);
        descriptor.AddProperty("PostBackTriggerId", _postbackTrigger.ClientID);
        descriptor.AddProperty("EventTypeFieldId", _eventType.ClientID);
        descriptor.AddProperty("EventSourceNodeIdFieldId", _eventSourceNodeId.ClientID);

        // The client hands this id back to the tree's web service, which finds the strategy by it.
        Pelvazo.Web.Core.Controls.TreeViews.TreeViewPopulationStrategies.Register(PopulationStrategy);
        descriptor.AddProperty("PopulationStrategyId", PopulationStrategy.PopulationStrategyId);
        descriptor.AddProperty("RootNodeId", PopulationStrategy.RootNodeId);
        // AddScriptProperty writes the value as a script expression rather than a quoted string.
        descriptor.AddScriptProperty("RootTreeViewNodeType", PopulationStrategy.RootTreeViewNodeType);
        descriptor.AddProperty("RootNodeVisible", PopulationStrategy.RootNodeVisible);
        descriptor.AddProperty("EnsureVisibleChildrenPopulated", EnsureVisibleChildrenPopulated);
        descriptor.AddProperty("LevelsToPopulatePerCall", LevelsToPopulatePerCall);
        descriptor.AddProperty("LevelsInitiallyExpanded", LevelsInitiallyExpanded);

        descriptor.AddProperty("CollapseOnClearSearch", CollapseOnClearSearch);
        descriptor.AddProperty("RecurseClientSideFilter", RecurseClientSideFilter);

        // Each icon URL is resolved through _urlResolver from PortalContent entries.
        descriptor.AddProperty("FilterIconUrl", _urlResolver.Create(PortalContent.Controls_TreeViews_Images_Filter_svg));
        descriptor.AddProperty("SearchIconUrl", _urlResolver.Create(PortalContent.Controls_TreeViews_Images_SearchGlass_svg));
        descriptor.AddProperty("SearchCancelIconUrl", _urlResolver.Create(PortalContent.Pages_Images_Close_svg));

        // The flag is true only when NodeClick has at least one subscriber at descriptor time.
        descriptor.AddProperty("PostBackOnNodeClick", NodeClick != null);

        yield return descriptor;
    }

    /// <summary>
    /// Uses typeof(TreeView) rather than GetType(), so subclasses keep the same client type name
    /// unless they override this.
    /// </summary>
    protected virtual ExtractableScriptControlDescriptor ScriptControlDescriptor
    {
        get
        {
            return new ExtractableScriptControlDescriptor(typeof(TreeView).FullName, ScriptControlId);
        }
    }

    /// <summary>
    /// Same id as JavaScriptVariableName but without EnsureChildControls, so it is valid only after
    /// child controls exist.
    /// </summary>
    protected string ScriptControlId
    {
        get { return _divContainer.ClientID; }
    }

    /// <summary>
    /// Values compared against _eventType.Value in PostbackTrigger_Click.
    /// </summary>
    protected static class EventNames
    {
        public const string Click = "Click";
    }

    #endregion
}
