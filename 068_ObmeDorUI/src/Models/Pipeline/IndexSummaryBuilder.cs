using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline
{
    /// <summary>
    /// The rows of a pipeline's user indexes (BasePipelineResourceSummaryBuilder's Indexes category): one per index,
    /// under its name, with its index type and its columns in index order (IndexColumnNode, matched by column id).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IIndexSummaryBuilder) })]
    public class IndexSummaryBuilder : IIndexSummaryBuilder
    {
        public IEnumerable<PropertyRowNode> Build(IEnumerable<IUserPipelineIndex> indexes)
        {
            return indexes.Select(index => new PropertyRowNode(index.Name,
                new ValueNode(index.IndexType.GetLocalized()),
                new ListNode(index.Columns.Select(IndexColumn), ordered: true)));
        }

        private static ISummaryNode IndexColumn(IPipelineIndexColumn column)
        {
            // A reference without a column id is matched by its name.
            var id = column.Column.ColumnId?.Value ?? (string)column.Column.Name;
            return new IndexColumnNode(id, (string)column.Column.Name, Enumerable.Empty<ISummaryNode>());
        }
    }
}
