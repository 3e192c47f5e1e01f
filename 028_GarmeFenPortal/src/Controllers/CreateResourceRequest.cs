/*
 * Immutable record carrying a cell set query plus slicer, expand-collapse and order-by request
 * arrays together.
 */
using Pelvazo.Attributes;
using GarmeFen.Presentation.CellSets;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Controllers
{
	[UsedInTypeScript]
	public record CreateResourceRequest(CellSetQuery Query, SlicerSelections[] Slicers, ExpandCollapseRequest[] ExpandCollapses, OrderByRequest[] OrderBy)
	{
	}
}
