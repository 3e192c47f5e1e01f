using System.Collections.Generic;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections.Trees;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    /// <summary>
    /// Replaces a snapshot's cell values with inline resource HTML.
    /// </summary>
    public class SnapshotInlineResourceReplacer
    {
        private CellSetResource _resource;
        private CellSetSnapshot _snapshot;
        private InlineResourceEvaluator _inlineResourceEvaluator;

        /// <summary>
        /// Initializes a new instance of the SnapshotInlineResourceReplacer class.
        /// </summary>
        /// <param name="resource">The <see cref="CellSetResource"/> the inline resources in the <paramref name="snapshot"/> belong to.</param>
        /// <param name="snapshot">The <see cref="CellSetSnapshot"/> to replace the inline resource in.</param>
        /// <param name="inlineResourceEvaluator">The <see cref="InlineResourceEvaluator"/> which evaluates inline resources.</param>
        public SnapshotInlineResourceReplacer(CellSetResource resource, CellSetSnapshot snapshot, InlineResourceEvaluator inlineResourceEvaluator)
        {
            _resource = resource;
            _snapshot = snapshot;
            _inlineResourceEvaluator = inlineResourceEvaluator;
        }

        /// <summary>
        /// Replaces the cell values with inline resource HTML.
        /// </summary>
        /// <param name="forPrint">True if the values are getting rendered for print.</param>
        public void ReplaceCellValuesWithInlineResourceHtml(bool forPrint)
        {
            // Index 0 is the column axis and index 1 the row axis, matching the query's axis
            // order; FillCellResourceHtml relies on this to pick the opposite axis with 1 - axis.
            var visibleNodes = new[] { _snapshot.VisibleColumnNodes, _snapshot.VisibleRowNodes };

            for (int axis = 0; axis < 2; axis++)
            {
                // Only an axis whose dimensionality includes [Measures] can carry a resource part,
                // so the other axis is never scanned for one.
                if (_resource.Query.Axes[axis].Dimensionality.Contains("[Measures]"))
                {
                    foreach (var node in visibleNodes[axis])
                    {
                        var resourcePart = node.FindResourcePart(_resource.Query);
                        // Nodes without a resource part keep their ordinary cell values.
                        if (resourcePart != null)
                        {
                            FillCellResourceHtml(node, resourcePart, axis, visibleNodes, forPrint);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overrides every cell along the given node's line, one per visible node on the opposite
        /// axis. Given a column node, each visible row yields one cell.
        /// </summary>
        private void FillCellResourceHtml(NTreeNode<PartialTupleTreeNodeInfo> node, ResourcePart resourcePart, int axis, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>>[] visibleNodes, bool forPrint)
        {
            foreach (var otherAxisNode in visibleNodes[1 - axis])
            {
                // The evaluator always takes column before row, whichever axis the resource part
                // was found on.
                var colNode = axis == 0 ? node : otherAxisNode;
                var rowNode = axis == 1 ? node : otherAxisNode;

                var resourceHtml = _inlineResourceEvaluator.GetInlineResource(colNode, rowNode, resourcePart, forPrint, _snapshot).ResourceHtml;
                // The value is passed as null and only the HTML is supplied, so the rendered cell
                // shows the evaluated resource markup.
                _snapshot.OverrideCellValue(colNode, rowNode, null, resourceHtml);
            }
        }
    }
}
