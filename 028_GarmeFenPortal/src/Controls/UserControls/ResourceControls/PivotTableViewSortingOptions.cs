/*
 * Builds the sort entries of a pivot table header's context menu. GetItems chooses entries by
 * whether the header's tuple is already in the resource's SortHeaders. BuildSortingItem makes
 * every entry. It disables the entry and swaps in an error tooltip when the header's members come
 * from an accumulate, rank or opposite-axis post-order template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.ClientControls.Menus;
using GarmeFen.Portal.OptionItemTypes.PivotTableContextMenu;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.UI.OptionItems;
using Pelvazo.Olap.Query;
using Pelvazo.XpressionGrid;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	public class PivotTableViewSortingOptions
	{
		public static IEnumerable<PelvazoOptionItemBase> GetItems(PartialTupleTreeNodeInfo node, CellSetResource resource)
		{
			if (!node.IsSortable)
			{
				yield break;
			}

			var unsortableTemplate = FirstUnsortableTemplate(node, resource);

			// A header that is already sorted offers its current direction (ascending when the
			// stored flag is false) plus a clear entry. An unsorted header offers both directions.
			if (resource.SortHeaders.TryGetValue(node.Address.Tuple, out var isDescending))
			{
				yield return isDescending ? SortDescendingItem(unsortableTemplate) : SortAscendingItem(unsortableTemplate);
				yield return ClearSortingItem(unsortableTemplate);
			}
			else
			{
				yield return SortAscendingItem(unsortableTemplate);
				yield return SortDescendingItem(unsortableTemplate);

				// Adding to the sort is offered only when some other header is already sorted, so
				// with no sort headers the menu has just two entries.
				if (resource.SortHeaders.Any())
				{
					yield return AddToSortingItem(unsortableTemplate);
				}
			}
		}

		/// <summary>
		/// For each query member of the tuple, this looks up its source query part and searches it
		/// with IsUnsortableTemplate, passing a predicate that excludes named-set and
		/// calculated-member instances. It returns the first hit across all members, or null if
		/// none is found.
		/// </summary>
		private static IQueryPart FirstUnsortableTemplate(
			PartialTupleTreeNodeInfo node, CellSetResource resource) =>
			node.Address.Tuple
			    .Members.OfType<QueryMember>()
			    .SelectMany(qm =>
				    ((MdxQuery)resource.Query)
				    .FindQueryPart(qm.SourceQueryPartId)
				    .RecurseOnQuery(IsUnsortableTemplate, null, null, null, qp => qp is not (PelvazoNamedSetInstance or PelvazoCalculatedMemberInstance), out _, 0)
			    )
			    .FirstOrDefault();

		private static bool IsUnsortableTemplate(IQueryPart qp) =>
			qp.IsSystemTemplate(SystemResources.Accumulate) || qp.IsSystemTemplate(SystemResources.Rank) ||
			(qp as TypedTemplateInstance)?.TemplateResource?.ReferencesOppositeAxisPostOrder == true;

		private static PelvazoOptionItem SortAscendingItem(IQueryPart unsortableTemplate) =>
			BuildSortingItem<SortAscending>(
				PivotTableText.Label_SortAscending, PivotTableText.Tooltip_SortAscending, 5, unsortableTemplate);

		private static PelvazoOptionItem SortDescendingItem(IQueryPart unsortableTemplate) =>
			BuildSortingItem<SortDescending>(
				PivotTableText.Label_SortDescending, PivotTableText.Tooltip_SortDescending, 6, unsortableTemplate);

		private static PelvazoOptionItem AddToSortingItem(IQueryPart unsortableTemplate) =>
			BuildSortingItem<AddToSorting>(
				PivotTableText.Label_AddToSorting, PivotTableText.Tooltip_AddToSorting, 7, unsortableTemplate);

		private static PelvazoOptionItem ClearSortingItem(IQueryPart unsortableTemplate) =>
			BuildSortingItem<ClearSorting>(
				PivotTableText.Label_SortClear, PivotTableText.Tooltip_SortClear, 8, unsortableTemplate);

		private static PelvazoOptionItem BuildSortingItem<T>(string label, string defaultTooltip, int sortOrder, IQueryPart unsortableTemplate)
		{
			var item = ContextMenuItemBuilder.BuildOptionItem(
				EventHandlerLocation.Server, typeof(T), label: label, sortOrder: sortOrder, tooltip: SortingTooltip(defaultTooltip, unsortableTemplate));
			// Any unsortable template disables the entry, whatever its direction.
			item.Enabled = unsortableTemplate == null;
			return item;
		}

		/// <summary>
		/// Checks run in the same order as IsUnsortableTemplate, so a template that is neither
		/// accumulate nor rank must be the opposite-axis post-order case.
		/// </summary>
		private static string SortingTooltip(string defaultTooltip, IQueryPart unsortableTemplate) => unsortableTemplate switch
		{
			null                    => defaultTooltip,
			_ when unsortableTemplate.IsSystemTemplate(SystemResources.Accumulate) => PivotTableText.Error_SortOnAccumulate,
			_ when unsortableTemplate.IsSystemTemplate(SystemResources.Rank) => PivotTableText.Error_SortOnRank,
			_ => PivotTableText.Error_SortOnOppositeAxisPostOrderTemplate,
		};
	}
}
