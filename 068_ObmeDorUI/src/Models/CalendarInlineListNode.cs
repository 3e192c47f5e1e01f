/*
 * Summary node that groups a calendar's properties into one list rendered by its own client
 * template. WithChildren builds a fresh node with the given children instead of changing this one.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Text;
namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class CalendarInlineListNode : CompositeNode
{
    public CalendarInlineListNode(params ISummaryNode[] children)
        : base(children)
    {
    }

    public CalendarInlineListNode(IEnumerable<ISummaryNode> children)
        : base(children)
    {
    }

    [CustomTypeScriptType("'calendarInlineListNode'")]
    public override string TemplateName => nameof(CalendarInlineListNode).ToCamelCase();

    public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        => new CalendarInlineListNode(children);
}
