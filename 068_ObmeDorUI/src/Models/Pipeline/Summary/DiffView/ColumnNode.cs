/*
 * A column row in a summary tree that also carries the column's database name for matching in
 * diffs.
 */
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline.Summary.DiffView;

[UsedInTypeScript]
public class ColumnNode : CollectionItemRowNode
{
    public ColumnNode(string id, string displayName, string databaseName, IEnumerable<ISummaryNode> children)
        : base(id, displayName, children)
    {
        DatabaseName = databaseName;
    }

    /// <summary>
    /// Excluded from JSON, but ColumnNodeComparer uses it to pair columns.
    /// </summary>
    [JsonIgnore]
    public string DatabaseName { get; private set; }

    public ColumnNode(string id, string displayName, string databaseName, params ISummaryNode[] children)
        : this(id, displayName, databaseName, children.AsEnumerable())
    {
    }

    /// <summary>
    /// Copies the id, caption and database name, so only the children change.
    /// </summary>
    public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
    {
        return new ColumnNode(Id, Caption, DatabaseName, children);
    }
}
