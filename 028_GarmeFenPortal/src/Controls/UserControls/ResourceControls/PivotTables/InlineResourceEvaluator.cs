/*
 * Renders a KPI image or an error message inside a pivot table cell, for a resource part placed in
 * the query or its filters. The cell-based overload resolves the part and passes it to the
 * node-based overload. That overload loads the referenced resource for the current user and sizes
 * the output from the column header height and the row header width. It then tries an OLAP
 * connection error, then a KPI evaluation, then an empty response. KPI evaluation filters the KPI
 * by the pivot table's own filters plus the members of the cell's tuple, and turns the result into
 * an image tag for a trend, status or gauge display.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis;
using System;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Query.DomGenerators.KPI;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Exceptions;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    public class InlineResourceEvaluator
    {
        private readonly CellSetResource cellSetResource;
        private readonly IThemeManager themeManager;

        public InlineResourceEvaluator(CellSetResource cellSetResource, IThemeManager themeManager)
        {
            this.cellSetResource = cellSetResource;
            this.themeManager = themeManager;
        }

        public InlineResourceResponse GetInlineResource(ClientCell cell, Guid resourcePartId, CellSetSnapshot snapshot)
        {
            // The part is looked up by id in the MDX query first, and in all filters only when
            // that returns null; anything found that is not a ResourcePart becomes null and later
            // yields an empty response.
            var resourcePart = (((MdxQuery)cellSetResource.Query).FindQueryPart(resourcePartId, false) ??
                               QueryPart.FindQueryPart(cellSetResource.FetchAllFilters(), resourcePartId)) as ResourcePart;

            // Screen requests pass forPrint as false, so gauges are not wrapped in a sized div.
            return GetInlineResource(snapshot.FindColumnNode(cell), snapshot.FindRowNode(cell), resourcePart, false, snapshot);
        }

        public InlineResourceResponse GetInlineResource(NTreeNode<PartialTupleTreeNodeInfo> columnNode, NTreeNode<PartialTupleTreeNodeInfo> rowNode, ResourcePart resourcePart, bool forPrint, CellSetSnapshot snapshot)
        {
            // A missing part or an unusable resource reference returns an empty response before
            // any resource is loaded.
            if (resourcePart == null || !resourcePart.ResourceReference.IsUsable)
            {
                return new InlineResourceResponse();
            }

            var resource = SecureResourceService.Static.GetResourceForWrite(resourcePart.ResourceReference.Id, User.CurrentUser);

            var columnAddress = columnNode.NodeValue.Address;
            // The row address is rebuilt from the row node's tuple with true as the second
            // argument, rather than reused as the column address is, before it keys the header
            // style lookup.
            var rowAddress = new NodeAddress(rowNode.NodeValue.Address.Tuple, true);

            // Height comes from the column header's Height style and width from the row header's
            // Width style, defaulting to 150px and 100px when the style is missing or empty.
            var height = "150px";
            var headerStyle = cellSetResource.PivotTableAppearance.HeaderStyles[columnAddress];
            if (headerStyle != null && headerStyle[StyleProperty.Height].IsNotEmpty())
            {
                height = headerStyle[StyleProperty.Height];
            }
            // The unit is parsed with the invariant culture and its Value is truncated to int, so
            // "150px" gives 150.
            var _height = (int)new Unit(height, CultureInfo.InvariantCulture).Value;

            var width = "100px";
            var headerSTyle = cellSetResource.PivotTableAppearance.HeaderStyles[rowAddress];
            if (headerSTyle != null && headerSTyle[StyleProperty.Width].IsNotEmpty())
            {
                width = headerSTyle[StyleProperty.Width];
            }
            var _width = (int)new Unit(width, CultureInfo.InvariantCulture).Value;

            InlineResourceResponse response;
            try
            {
                // The chain stops at the first non-null result: a connection error for an OLAP
                // resource, then a KPI result, then an empty response. The cell tuple is built
                // only when no error was returned.
                response = GetInlineError(resource as OlapResource) ??
                           GetInlineKpi(resource as Kpi, _width, _height, forPrint, resourcePart.DisplayType, snapshot.BuildCellTupleForAnnotationOrInlineKpi(columnNode.NodeValue.Address.Tuple, rowNode.NodeValue.Address.Tuple)) ??
                           new InlineResourceResponse();
            }
            catch (LocalizedException ex)
            {
                // Only LocalizedException becomes an error response: users who can design the
                // resource see the advanced message and others see the simple one. Other
                // exceptions propagate.
                return InlineResourceResponse.Error(SecurityService.CanDesignType(resource, User.CurrentUser) ? ex.AdvancedErrorMessage : ex.SimpleErrorMessage);
            }

            if (forPrint && resourcePart.DisplayType == InlineResourceDisplay.KpiGauge)
            {
                // For print, the gauge is wrapped in a div of the computed size; for example,
                // width 100 and height 150 give style "width: 100px; height: 150px".
                response.ResourceHtml = string.Format("<div style=\"width: {0}px; height: {1}px\">{2}</div>", _width, _height, response.ResourceHtml);
            }

            return response;
        }

        private static InlineResourceResponse GetInlineError(OlapResource olapResource)
        {
            // Returns null unless the resource is an OLAP resource whose connection cannot query,
            // which lets the caller fall through to the KPI step.
            if (olapResource != null && !olapResource.Connection.CanQuery())
            {
                return InlineResourceResponse.Error(PivotTableText.Error_InlineResourceFailedToConnect.FormatWith(olapResource.Name.Value));
            }

            return null;
        }

        private InlineResourceResponse GetInlineKpi(Kpi kpi, int width, int height, bool forPrint, InlineResourceDisplay displayType, PelvazoTuple cellTuple)
        {
            // A non-KPI resource, or a KPI whose connection cannot query, returns null.
            if (kpi != null && kpi.Connection.CanQuery())
            {
                // The pivot table's resource filters and the cell's own members are added so that
                // the KPI is evaluated for the cell's coordinates.
                kpi.FilterProviders.AddRange(cellSetResource.CreateResourceFilterProviders());

                kpi.FilterProviders.Add(GetCellFilterProvider(cellTuple));

                IKpiResult result;
                string src;

                if (displayType == InlineResourceDisplay.InlineStatus)
                {
                    // InlineStatus evaluates only the trend component; a trend that is not a real
                    // number gives an empty response.
                    result = AdomdKpiEvaluationStrategy.Default.Evaluate(kpi, kpi.NumberFormat, KpiComponents.Trend, null);
                    if (!result.Trend.IsRealNumber)
                    {
                        return new InlineResourceResponse();
                    }

                    src = ScorecardHelper.GetTrendImageUrl(result.Trend.NumericValue, kpi.LessIsBetter, forPrint, themeManager);
                    return new InlineResourceResponse
                               {
                                   ResourceHtml = BuildImageTag(src, ScorecardHelper.StatusImageSize, ScorecardHelper.StatusImageSize, true)
                               };
                }

                // Every other display type evaluates the full KPI.
                var kpiResult = kpi.Evaluate();

                InlineResourceResponse imageResponse;

                if (displayType == InlineResourceDisplay.KpiStatus)
                {
                    var statusSrc = ScorecardHelper.GetStatusImageUrl((IKpiResult)kpiResult, themeManager, kpi.LessIsBetter, forPrint);
                    imageResponse = new InlineResourceResponse
                               {
                                   ResourceHtml = BuildImageTag(statusSrc, ScorecardHelper.StatusImageSize, ScorecardHelper.StatusImageSize, true)
                               };
                }
                else
                {
                    // Any display type other than KpiStatus, including KpiGauge, renders a gauge
                    // sized to the cell width and height, and the image tag bounds it rather than
                    // fixing its size.
                    var gaugeSrc = KpiController.GetGaugeImageUrl(kpiResult, themeManager, width, height, kpi.Name, forPrint);
                    imageResponse = new InlineResourceResponse
                               {
                                   ResourceHtml = BuildImageTag(gaugeSrc, width, height, false)
                               };
                }

                return imageResponse;
            }

            return null;
        }

        private IFilterProvider GetCellFilterProvider(PelvazoTuple cellTuple)
        {
            // Each tuple member is rebuilt from its unique name and hierarchy as its own
            // one-member set, and the set list is bound to the pivot table's connection.
            return new SetListFilterProvider(new SetList(cellTuple.Members.Select(m => new Member(m.UniqueName, m.Hierarchy).ToSet())), (IDatabaseConnectionInfo)cellSetResource.Connection);
        }

        private static string BuildImageTag(string src, int width, int height, bool exactSize)
        {
            // Fixed-size tags use width and height attributes; otherwise a max-width and
            // max-height style lets the image shrink, so 100 and 150 give max-width:100px;
            // max-height:150px.
            if (!exactSize)
            {
                return "<img src=\"" + src + "\" style=\"max-width:" + width.ToPlainString() + "px; max-height:" + height.ToPlainString() + "px\" />";
            }
            else
            {
                return "<img src=\"" + src + "\" width=\"" + width.ToPlainString() + "\" height=\"" + height.ToPlainString() + "\" />";
            }
        }
    }
}
