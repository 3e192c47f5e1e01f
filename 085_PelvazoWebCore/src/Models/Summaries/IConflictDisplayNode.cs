using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    /// <summary>
    /// A node showing an item that was changed differently in several versions (see
    /// <see cref="ConflictNodes.ConflictNode{T}"/>); each comparer builds one for its node type.
    /// </summary>
    [UsedInTypeScript]
    public interface IConflictDisplayNode : ISummaryNode
    {
    }
}
