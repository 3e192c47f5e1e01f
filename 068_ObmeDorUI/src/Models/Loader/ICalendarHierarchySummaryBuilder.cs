/*
 * Builds a sequence of summary nodes for a single CalendarHierarchy item.
 */
using System.Collections.Generic;
using ObmeDor.Core.Date;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Loader
{
    public interface ICalendarHierarchySummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(CalendarHierarchy item);
    }
}
