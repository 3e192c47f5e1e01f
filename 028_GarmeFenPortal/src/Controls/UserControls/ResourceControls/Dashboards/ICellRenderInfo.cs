/*
 * Layout measurements used to render a dashboard cell: whether it has a title, its header height,
 * border width and two kinds of padding.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public interface ICellRenderInfo
    {
        bool HasTitle { get; }
        int HeaderHeight { get; }
        int CellBorderWidth { get; }
        int CellPadding { get; }
        int ContentPadding { get; }
    }
}
