/*
 * Builds a style sheet that reflects the given pivot table dimensions.
 */
using GarmeFen.Core;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
	public interface IPivotTableDimensionsStyleBuilder
    {
		IStyleSheet Build(PivotTableDimensions dimensions);
    }
}
