/*
 * Makes sure a dashboard cell has been set up before it is used.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public interface IDashboardCellManager
    {
        void EnsureCellSetup();
    }
}
