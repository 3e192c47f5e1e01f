/*
 * Summary node marked as used in TypeScript that flags whether its children are inline.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public interface IInlineChildrenNode : ISummaryNode 
    {
        bool AreChildrenInline { get; }        
    }
}
