/*
 * Builds the CellColors for one cell of a dashboard, with the cell identified by its Guid.
 */
using Newtonsoft.Json;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Themes;
using Pelvazo.Localization;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public interface ICellColorsFactory
    {
        CellColors Create(Dashboard dashboard, System.Guid cellId);
    }
}
