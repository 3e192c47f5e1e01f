/*
 * Callback that applies defaults to a KPI pin through a placeholder helper.
 */
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public delegate void SetPinDefaults(PlaceholderHelper helper, KpiPinTemplateInstance pin);
}
