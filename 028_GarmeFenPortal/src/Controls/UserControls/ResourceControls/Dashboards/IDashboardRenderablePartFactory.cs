/*
 * Turns dashboard model parts into renderable parts: nodes split in a given orientation within the
 * available space, cells at a pixel size, and per-cell render info.
 */
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public interface IDashboardRenderablePartFactory
    {
        RenderableNode CreateNode(DashboardNode node, CellSplitDirection orientation, Size<Pixels> availableSpace);
        RenderableCell CreateCell(DashboardCell cell, Size<Pixels> size);
        ICellRenderInfo CreateRenderInfo(DashboardCell cell);
    }
}
