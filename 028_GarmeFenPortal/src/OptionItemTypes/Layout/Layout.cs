/*
 * Declares memberless internal classes; Delete and Insert repeat names used elsewhere in
 * OptionItemTypes.
 */
namespace GarmeFen.Portal.OptionItemTypes.Layout;

internal class Split;

internal class Insert;

internal class Delete;

internal class Equalize;

internal class CellSpacing;

internal class CellPadding;
