/*
 * Shows a composite KPI as an interactive scorecard in a DevExpress tree list. During init it
 * takes its services from the state pocket and creates the controller. It also points the tree's
 * client expand and collapse events at this control's client component, builds the tree and sets
 * up the slicer and parameter panes. After postback events it locks the resource, evaluates its
 * KPIs in parallel, rebuilds the tree and fills it with data. Column order, captions and sizing
 * are applied in the rendering phases, and template data-binding handlers fill in each row's
 * title, tooltip, drill link and images.
 */
using System;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxTreeList;
using DevExpress.Web.ASPxTreeList.Internal;
using GarmeFen.Portal.Models.Scorecard;
using GarmeFen.Portal.Modules;
using Pelvazo;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Query.DomGenerators.KPI;
using Pelvazo.Helpers;
using GarmeFen.Portal;
using GarmeFen.Resources.Scorecards;
using GarmeFen.Core.Settings.New;
using GarmeFen.Core.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards
{
    public class ScorecardInteractive : InteractiveResourceControl<CompositeKpi>, IRefreshableView, IScaleable
    {
        protected ScorecardController _controller;
        private IScorecardNodeThemeManagerFactory _nodeThemeManagerFactory;
        private IContentUrlResolver _urlResolver;
        private DegreeOfParallelismSetting _degreeOfParallelismSetting;
        private ScorecardKpiThreads _scorecardKpiThreads;
        private IKpiEvaluationStrategy _kpiEvaluationStrategy;

        protected QueryParameterContainer filterPane;
        protected Button UpdateViewTrigger;
        protected HtmlGenericControl ScorecardViewContainer;
        protected ASPxTreeList ScorecardTree;
        
        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);
            // Services are resolved for this control's StatePocketKey and stored in fields;
            // OnPostEventsSafe later passes the evaluation strategy, parallelism setting, KPI
            // threads, theme factory and URL resolver on.
            FakeInjection.ForStatePocket(StatePocketKey).With<IScorecardNodeThemeManagerFactory,IContentUrlResolver,DegreeOfParallelismSetting,ScorecardKpiThreads,IKpiEvaluationStrategy>
                ((nodeThemeManagerFactory, urlResolver, degreeOfParallelismSetting, scorecardKpiThreads, kpiEvaluationStrategy) =>
                {
                    _nodeThemeManagerFactory = nodeThemeManagerFactory;
                    _urlResolver = urlResolver;
                    _degreeOfParallelismSetting = degreeOfParallelismSetting;
                    _scorecardKpiThreads = scorecardKpiThreads;
                    _kpiEvaluationStrategy = kpiEvaluationStrategy;
                });

            _controller = new ScorecardController(StatePocketKey, ClientID);

            // The script descriptor hands this name to the client as ScorecardTreeId, so both must
            // stay in step; for a tree ClientID of "sc_Tree" the name is "sc_Tree_ClientObject".
            ScorecardTree.ClientInstanceName = ScorecardTree.ClientID + "_ClientObject";
            ScorecardHelper.SetDevExImages(ScorecardTree, ContentUrlResolver);

            // Each handler finds this control's client component with $find and forwards all event
            // arguments with apply, so the component's method runs with the component as this.
            ScorecardTree.ClientSideEvents.NodeExpanding =
                "function() { var c = $find('" + ClientID + "'); c.onNodeExpanding.apply(c, arguments); }";
            ScorecardTree.ClientSideEvents.NodeCollapsing =
                "function() { var c = $find('" + ClientID + "'); c.onNodeCollapsing.apply(c, arguments); }";

            // Not forced, so an existing tree is kept when the control won't render and already
            // has nodes.
            EnsureViewTreeCreated(false);

            SimpleSlicerController.SetupSlicer(this, filterPane.SimpleSlicer);
            SimpleParameterController.SetupParameters(this, filterPane.SimpleParameterView);
        }

        protected override void OnLoadWhenRenderingSafe(EventArgs e)
        {
            base.OnLoadWhenRenderingSafe(e);

            ScorecardHelper.LoadColumnOrdering(ResourceInstance, ScorecardTree);
            ScorecardHelper.SetColumnCaptions(ScorecardTree, ResourceInstance);
        }

        protected override void OnPostEventsSafe(EventArgs e)
        {
            base.OnPostEventsSafe(e);

            // The resource's lock is held across filter regeneration, evaluation and tree
            // population, so other code locking the same instance waits until all three finish.
            lock (ResourceInstance)
            {
                ResourceInstance.RegenerateChildFilterProviders();

                var evaluator = new ScorecardEvaluator(ResourceInstance, _kpiEvaluationStrategy, new VisibleComponentProvider(ResourceInstance),
                    _degreeOfParallelismSetting, _scorecardKpiThreads);
                // Evaluation runs before the tree is rebuilt and populated so that the rows show
                // the fresh results.
                evaluator.EvaluateInParallel();

                // A diagnosis only adds an error message; the tree is still rebuilt and populated
                // afterwards.
                if (ResourceInstance.RanDiagnosis)
                {
                    DisplayErrorMessage(ResourceControlText.Error_QueryDiagnosisOccurred, string.Empty);
                }

                // Forced rebuild, because the tree built during init may predate the evaluation
                // above.
                EnsureViewTreeCreated(true);
                ScorecardHelper.PopulateTreeData(ScorecardTree, ResourceInstance, ThemeManager, _nodeThemeManagerFactory, false, _urlResolver);
            }
        }

        protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
        {
            base.OnPreRenderWhenRenderingSafe(e);

            // Width and Height are nullable and come from the scaling interface, so they may still
            // be unset here.
            ScorecardHelper.AdjustColumnsToFit(ScorecardTree, Width, Height);
        }

        public override void UpdateResource()
        {

        }

        internal override void PopulateControlValues()
        {
            ScorecardTree.Columns["Name"].Visible = true;
            // An empty tree is hidden rather than rendered with no rows.
            ScorecardTree.Visible = ScorecardTree.Nodes.Count > 0;
        }

        private void EnsureViewTreeCreated(bool force)
        {
            // Builds when forced, when the control will render, or when the tree has no nodes yet;
            // otherwise the current nodes stay.
            if (force || WillBeRendered || ScorecardTree.Nodes.Count == 0)
            {
                ScorecardHelper.BuildTree(ScorecardTree, ResourceInstance);
            }
        }

        public override System.Collections.Generic.IEnumerable<string> ResourceStyleSheets => new[] { "GarmeFen.Portal.Styles.Desktop.Resources.ScorecardViewResourceStyle.less" };

        protected void LinkPlaceholder_DataBinding(object sender, EventArgs e)
        {
            var placeholder = (PlaceHolder)sender;
            var item = (TreeListTemplateDataItem)Page.GetDataItem();
            // The Id cell must hold a GUID string; the parsed value becomes the argument of the
            // client's drillIntoRow call.
            var id = new Guid((string)item.Row.GetValue("Id"));
            var rowName = (string)item.Row.GetValue("Name");

            // Rows without a name fall back to the scorecard resource's own name.
            if (string.IsNullOrEmpty(rowName))
            {
                rowName = ResourceInstance.Name.Value;
            }

            var row = (TableRow)placeholder.FindFirstAncestor(typeof(TableRow));
            row.Attributes["title"] = (string)item.Row.GetValue("RowToolTip");

            var drillIntoLinkButton = (Image)placeholder.FindControl("DrillIntoLink");
            var rowTitleText = (Label)placeholder.FindControl("RowTitleText");
            // The name is HTML-escaped before it goes into the label.
            rowTitleText.Text = rowName.EscapeForHtml();

            var linkId = (string)item.Row.GetValue("LinkId");
            // The drill image gets a URL only when LinkId is set and names a real resource. Its
            // icon then comes from that resource's view, and a click runs the client object's
            // drillIntoRow with this row's Id.
            if (linkId.IsNotEmpty())
            {
                drillIntoLinkButton.CssClass = "LinkImage LinkPlaceholder";

                Resource handle = ((IContextualResourceService)InsecureResourceService.Static).GetResourceForRead(new Guid(linkId));
                if (handle != null && !(handle is NullResource))
                {
                    var resourceView = ResourceViewIndex.Static[handle.GetType().Name];
                    drillIntoLinkButton.ImageUrl = ContentUrlResolver.Create(resourceView.IconPath(handle.Properties));
                    drillIntoLinkButton.Attributes["onclick"] = new StringBuilder(100).Append(this.JavaScriptObjectName()).Append(".drillIntoRow('").Append(id).Append("');").ToString();
                    drillIntoLinkButton.Attributes["title"] = (string)item.Row.GetValue("LinkTip");
                }
            }

            // Empty LinkId, a null handle or a NullResource all leave ImageUrl empty, so the image
            // is hidden.
            if (drillIntoLinkButton.ImageUrl.IsNullOrEmpty())
            {
                drillIntoLinkButton.Visible = false;
            }
        }

        protected void RowTitleLink_Command(object sender, CommandEventArgs e)
        {
            // The command argument must be a GUID string; it is passed on as a load request for
            // that resource.
            var guid = new Guid(e.CommandArgument.ToString());
            var args = new ResourceLoadRequestEventArgs(guid);
            EventManager.Current.InvokeLoadResourceRequest(this, args);
        }

        protected void TrendPlaceholder_DataBinding(object sender, EventArgs e)
        {
            // The trend cell uses the TrendImg and TrendTip fields of the row; the status handler
            // below does the same with its own fields.
            ScorecardHelper.AddImageIfEmpty((PlaceHolder)sender, Page, "TrendImg", "TrendTip");
        }

        protected void StatusPlaceholder_DataBinding(object sender, EventArgs e)
        {
            ScorecardHelper.AddImageIfEmpty((PlaceHolder)sender, Page, "StatusImg", "StatusTip");
        }

        public void RefreshDataContent()
        {
            // The resource content is refreshed first and then an update of this control is
            // requested.
            ResourceInstance.RefreshResourceContent();
            this.RequestUpdate();
        }

        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                // The client component is created by the full name of the ScorecardView type and
                // is bound to this control's ClientID.
                var js = new ExtractableScriptControlDescriptor(typeof(ScorecardView).FullName, ClientID);
                js.AddProperty("ScorecardTreeId", ScorecardTree.ClientInstanceName);
                return js;
            }
        }

        public double? Height { get; set; }

        public double? Width { get; set; }
    }
}
