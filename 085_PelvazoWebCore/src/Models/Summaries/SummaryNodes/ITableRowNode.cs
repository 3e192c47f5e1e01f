using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    /// <summary>
    /// A row of a <see cref="TableNode"/>: a caption with the nodes shown beside it.
    /// </summary>
    [UsedInTypeScript]
    public interface ITableRowNode : ISummaryNode
    {
        string Caption { get; }
    }
}
