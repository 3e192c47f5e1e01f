/*
 * Builds the list of context actions offered for the first selected pivot table header. The
 * constructor only stores the selection, snapshot and resource. The Actions iterator finds the
 * header's node in the snapshot and first yields sort actions, chosen by whether the header's
 * tuple appears in the resource's sort headers. It then yields subtotal actions and, unless the
 * header is a placeholder or summary, expand, collapse and level actions. Because Actions is a
 * deferred iterator, each enumeration re-reads the current selection and sort state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    /// <summary>
    ///     This object program generates <see cref="AnalysisContextAction" /> objects based on the
    ///     <see cref="IDataSelections.Headers" /> within a <see cref="IDataSelections" />  collection and
    ///     their associated <see cref="CellSetResource.SortHeaders" /> and
    ///     <see cref="IPartialTreeNodeInfo.ExpandableState" />
    /// </summary>
    public class AnalysisHeaderContextActionProvider
    {
        private readonly IDataSelections selections;
        private readonly ICellSetSnapshot cellSetSnapshot;
        private readonly CellSetResource resource;

        /// <summary>
        /// No argument is checked here; a null selection, snapshot or resource fails only when
        /// Actions is enumerated.
        /// </summary>
        public AnalysisHeaderContextActionProvider(IDataSelections selections, ICellSetSnapshot cellSetSnapshot, CellSetResource resource)
        {
            this.selections = selections;
            this.cellSetSnapshot = cellSetSnapshot;
            this.resource = resource;
        }

        public IEnumerable<AnalysisContextAction> Actions
        {
            get
            {
                // An empty selection yields no actions at all.
                if (selections.Headers.None())
                    yield break;

                // Only the first selected header drives the result, and any further selected
                // headers are ignored.
                var header = selections.Headers.First();
                var headerNode = cellSetSnapshot.FindNode(header);

                if (headerNode.NodeValue.IsSortable)
                {
                    bool sortDescending;
                    // A header already in SortHeaders gets its current direction followed by
                    // ClearSorting; for example, a stored value of true yields SortDescending and
                    // then ClearSorting.
                    if (resource.SortHeaders.TryGetValue(headerNode.NodeValue.Address.Tuple, out sortDescending))
                    {
                        if (sortDescending)
                        {
                            yield return new AnalysisContextAction(AnalysisContextActionType.SortDescending);
                        }
                        else
                        {
                            yield return new AnalysisContextAction(AnalysisContextActionType.SortAscending);
                        }

                        yield return new AnalysisContextAction(AnalysisContextActionType.ClearSorting);
                    }
                    else
                    {
                        // An unsorted header is offered both directions.
                        yield return new AnalysisContextAction(AnalysisContextActionType.SortAscending);
                        yield return new AnalysisContextAction(AnalysisContextActionType.SortDescending);

                        // This header is not in SortHeaders on this branch, so any entry means
                        // another header is sorted and this one can be added as a further sort
                        // key.
                        if (resource.SortHeaders.Any())
                        {
                            yield return new AnalysisContextAction(AnalysisContextActionType.AddToSorting);
                        }
                    }
                }

                // The two subtotal checks are independent of each other and run whether or not the
                // header is sortable.
                if (headerNode.IsCollapsedSubtotal())
                {
                    yield return new AnalysisContextAction(AnalysisContextActionType.ExpandSubtotals);
                }

                if (headerNode.IsExpandedSubtotal())
                {
                    yield return new AnalysisContextAction(AnalysisContextActionType.CollapseSubtotals);
                }

                // Placeholders and summary nodes stop here, keeping any sort and subtotal actions
                // already yielded, so they never get expand, collapse or level actions.
                if (header.IsPlaceholder || headerNode.IsSummary())
                    yield break;

                // Suppressed expansion removes only Expand and Collapse; the level actions below
                // are still considered.
                if (!headerNode.NodeValue.ExpansionSuppressed)
                {
                    // Expandable yields Expand, while Collapsible yields Collapse (ordinary and
                    // summary nodes share these states). Any other state yields neither.
                    if (headerNode.NodeValue.ExpandableState == ExpandableState.Expandable)
                    {
                        yield return new AnalysisContextAction(AnalysisContextActionType.Expand);
                    }
                    else if (headerNode.NodeValue.ExpandableState == ExpandableState.Collapsible)
                    {
                        yield return new AnalysisContextAction(AnalysisContextActionType.Collapse);
                    }
                }

                // CollapseLevel needs both the Collapsible state and at least one expansion
                // recorded on the member's level in the resource.
                if (headerNode.NodeValue.ExpandableState == ExpandableState.Expandable)
                {
                    // ExpandLevel needs only the Expandable state, with no check against the
                    // resource.
                    yield return new AnalysisContextAction(AnalysisContextActionType.ExpandLevel);
                }
                else if (headerNode.NodeValue.ExpandableState == ExpandableState.Collapsible &&
                         resource.LevelHasExpansions(header.NodeMember))
                {
                    yield return new AnalysisContextAction(AnalysisContextActionType.CollapseLevel);
                }
            }
        }
    }
}
