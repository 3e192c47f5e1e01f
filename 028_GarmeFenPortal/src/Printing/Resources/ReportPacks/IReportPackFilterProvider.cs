/*
 * Returns the filter providers that apply to a report pack under a given repeat-by context.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using Pelvazo.Query.Filters;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IReportPackFilterProvider
    {
		IEnumerable<IFilterProvider> Providers(IRepeatByContext repeatByContext);
    }
}
