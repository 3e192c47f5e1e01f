/*
 * Declares memberless internal classes, usable only as types, since none of them has any data or
 * behavior.
 */
namespace GarmeFen.Portal.OptionItemTypes.Scorecard;

internal class AddGroup;

internal class DeleteItem;

internal class OpenKpi;

internal class ToggleShowData;

internal class RollupWeightedAverage;

internal class RollupPercolateIssues;

internal class RollupKpi;

internal class SelectColumns;

internal class HeaderBackgroundColor;

internal class RowBackgrondColor;

internal class AltRowBackgroundColor;
