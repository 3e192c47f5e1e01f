/*
 * Returns resource links for a dashboard cell's info.
 */
using System.Collections.Generic;
using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Portal.Models;

public interface IDashboardCellResourceLinksProvider
{
    IEnumerable<ResourceLink> Get(IDashboardCellInfo cellInfo);
}
