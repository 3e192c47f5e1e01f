/*
 * Supplies the filter providers for report pack content: a pass-through provider for the pack and
 * a visibility group that combines the pack's filters, its slicer and the repeat-by context under
 * the pack's Id.
 */
using System.Collections.Generic;

using GarmeFen.Core.Resources;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.ReportPacks;
using GarmeFen.Resources.Slicers;
using Pelvazo.Query.Filters;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	internal class ReportPackFilterProvider : IReportPackFilterProvider
	{
		private readonly ReportPack _reportPack;

		public ReportPackFilterProvider(ReportPack reportPack)
		{
			_reportPack = reportPack;
		}

		public IEnumerable<IFilterProvider> Providers(IRepeatByContext repeatByContext)
		{
			yield return new PassThroughFilterProvider(_reportPack);
			// The slicer provider gets a lambda, so _reportPack.Connections is read when the
			// provider uses it rather than here.
			yield return new FilterProviderVisibilityGroup(_reportPack.Id,
				_reportPack.Filters,
				new SlicerFilterProvider(_reportPack.Slicer, () => _reportPack.Connections),
				repeatByContext);
		}
	}
}
