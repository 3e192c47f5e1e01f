/*
 * The settings of one dashboard cell: a reference to its resource and linked resources, filters,
 * slicers, a color scheme and cell styles. Resource has no setter, while ResourceReference can be
 * set. ClearResourceCache sits beside them to clear what the cell holds of the resolved resource,
 * so it is the call to pair with a change to the reference.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.Dashboards
{
    public interface IDashboardCellInfo
    {
        ResourceReference<Resource> ResourceReference { get; set; }
        SerializableUnknownTypeList<IResourceReference> LinkedResources { get; }
        FilterCollection Filters { get; set; }
        ResourceReference<Slicer> Slicers { get; set; }
        ThemeReference ColorScheme { get; set; }
        ResourceReference<Theme> CellStyles { get; set; }
        Resource Resource { get; }

        void ClearResourceCache();
    }
}
