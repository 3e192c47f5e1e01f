/*
 * Defines the pivot table view model and the builder that fills it from a cell-set view state.
 * Fetch first refreshes the view state's snapshot cache with a new evaluator. It then reads the
 * existing snapshot and renders it to table markup and a style block, adding freeze-pane and
 * paging data. When there is no snapshot, EnsureCanQuery is called on the connection and an empty
 * table is rendered instead. Rendering options depend on whether the view-state resource is a
 * drill-through cell set.
 */
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Models
{
    public class PivotTableViewModel : ResourceViewModel
    {
        public PivotTableViewModel(string viewStateKey) : base(viewStateKey) { }

        /// <summary>
        /// Rendered table markup; Style holds the matching style element's inner HTML.
        /// </summary>
        public string Html;
        public string Style;
        public bool IsFreezePanesEnabled;
        /// <summary>
        /// Current page plus the vertical and horizontal page counts, as reported by the page
        /// manager.
        /// </summary>
        public PageInfo PageInfo;
    }

    public class PivotTableViewModelBuilder : IPivotTableViewModelBuilder
    {
        public PivotTableViewModelBuilder(CellSetResourceViewState viewState, IThemeManager themeManager)
        {
            this.ultraPivotTableViewState = viewState;
            this.themeManager = themeManager;
        }
        

        public PivotTableViewModel Fetch()
        {
            return CreatePivotTableViewModel();
        }

        private PivotTableViewModel CreatePivotTableViewModel()
        {
            // This must run before the snapshot is read below, so rendering uses whatever the
            // cache holds after this update rather than before it.
            UpdateSnapshot();

            var renderedPivotTable = BuildRenderedPivotTable();
            ICellSetPageManager pageManager = this.ultraPivotTableViewState.CellSetViewState.PageManager;

            return new PivotTableViewModel(ViewStateKey)
            {
                Html = renderedPivotTable.Table.RenderToString(),
                Style = renderedPivotTable.Style.InnerHtml,
                IsFreezePanesEnabled = ultraPivotTableViewState.CellSetViewState.ResourceInstance.PivotTableAppearance.FreezePanes,
                PageInfo = new PageInfo(pageManager.CurrentPage, pageManager.VerticalPages, pageManager.HorizontalPages)
            };
        }

        private void UpdateSnapshot()
        {
            // A new evaluator is made for each update from a fresh evaluator factory.
            var evaluator = this.ultraPivotTableViewState.CellSetViewState.CreateEvaluator(new CellSetEvaluatorFactory());
            this.ultraPivotTableViewState.CellSetViewState.PivotTableSnapshotCache.UpdateSnapshot(evaluator);
        }

        private string ViewStateKey => this.ultraPivotTableViewState.ViewStateKey;

        private RenderedPivotTable BuildRenderedPivotTable()
        {
            return BuildRenderedPivotTable(this.ultraPivotTableViewState.CellSetViewState.GetExistingSnapshot());
        }

        private RenderedPivotTable BuildRenderedPivotTable(CellSetSnapshot snapshot)
        {
            // With no snapshot, EnsureCanQuery is called on the resource's connection before the
            // empty table is built. It uses the same CSS specifier as a full render but takes no
            // pivot options.
            if (snapshot == null)
            {
                this.ultraPivotTableViewState.CellSetViewState.ResourceInstance.Connection.EnsureCanQuery();
                return RenderedPivotTable.BuildEmpty(this.themeManager, this.ultraPivotTableViewState.GetCssSpecifier());
            }
            else
            {
                return RenderedPivotTable.Build(snapshot, this.themeManager, this.ultraPivotTableViewState.GetCssSpecifier(), GetPivotTableOptions());
            }
        }

        /// <summary>
        /// Drill-through cell sets get the drill-through styles (their cell formatting); every other
        /// resource renders with no extra options. Both apply the resource's axis display mode.
        /// </summary>
        private PivotTableOptions GetPivotTableOptions()
        {
            return
                (this.ultraPivotTableViewState.Resource is DrillThroughCellSet
                    ? PivotTableOptions.DrillThroughStyles
                    : PivotTableOptions.None)
                .WithAxisMode(this.ultraPivotTableViewState.Resource.PivotTableAppearance.DisplayAxes);
        }

        private readonly CellSetResourceViewState ultraPivotTableViewState;
        private readonly IThemeManager themeManager;
    }
}
