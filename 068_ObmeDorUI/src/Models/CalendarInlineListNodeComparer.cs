/*
 * Treats any two calendar inline list nodes as an exact match, whatever their children.
 */
namespace ObmeDor.UI.Models;

using Pelvazo.Web.Core.Models.Summaries;

public class CalendarInlineListNodeComparer : SummaryNodeComparer<CalendarInlineListNode>
{
    public override MatchConfidence IsMatch(CalendarInlineListNode from, CalendarInlineListNode to) => MatchConfidence.Exact;
}
