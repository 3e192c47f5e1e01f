/*
 * Supplies the KPI pin template instances for a placeholder and an MDX query as a mutable List.
 */
using System.Collections.Generic;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public delegate List<KpiPinTemplateInstance> GetKpiPinDataSource(PlaceholderHelper helper, MdxQuery query);
}
