/*
 * Builds query filters for a catalog from the measure groups used by a report pack's resource
 * items. FilterComponentsForCatalog collects the referenced resources, asks
 * MeasureGroupFilterBuilder which of their measure groups apply to the catalog, and wraps each
 * group in a StaticFilter. The queries are lazy, so the pack's items are read only when the result
 * is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Query.Filters;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.ReportPacks
{
	public class ReportPackMeasureGroupsFilterProvider : IFilterProvider
	{
		private readonly ReportPack _reportPack;

		public ReportPackMeasureGroupsFilterProvider(ReportPack reportPack)
		{
			_reportPack = reportPack;
		}

		private static IEnumerable<SetList> MeasureGroupsFromResources(string catalog, ReportPack reportPack)
		{
			var reportPackResources = GetReportPackResources(reportPack);
			return new MeasureGroupFilterBuilder().GetMeasureGroupsApplicableToCatalog(reportPackResources, catalog);
		}

		private static IEnumerable<GarmeFen.Core.Resources.Resource> GetReportPackResources(ReportPack reportPack)
		{
			// OfType keeps only resource items, so section breaks and table-of-contents items add
			// no measure groups.
			return from item in reportPack.Items.OfType<ResourceReportPackItem>() select item.ResourceRef.ResourceForRead;
		}

		public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
		{
			// Each applicable measure group becomes one StaticFilter with ExternalNatural
			// precedence and a null third argument.
			return from mg in MeasureGroupsFromResources(catalog, _reportPack)
				   select new StaticFilter(FilterPrecedenceType.ExternalNatural, mg, null);
		}

		public void RunDiagnostics(ICubeConnectionInfo connection)
		{
			//do nothing
		}
	}
}
