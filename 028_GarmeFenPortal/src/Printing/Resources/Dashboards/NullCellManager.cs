/*
 * A cell manager whose EnsureCellSetup does nothing.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;

namespace GarmeFen.Portal.Printing.Resources.Dashboards
{
    public class NullCellManager : IDashboardCellManager
    {
        public void EnsureCellSetup()
        {
        }
    }
}
