namespace GarmeFen.Portal.OptionItemTypes.Data;

// Marker names of the Data tab's items (read as OptionItemTypes.Data.X); ClearHiddenCalculations.cs holds one more.

internal class AggregateFirst;

internal class AggregateLast;

internal class AggregatePosition;

internal class CleanViewQuery;

internal class ColumnFilter;

internal class ColumnSummary;

internal class Disable;

internal class DrillDown;

internal class DrillThrough;

internal class DrillUp;

internal class FilterConditions;

internal class GroupByRepeats;

internal class History;

internal class NotifyDistributionResults;

internal class NumberTestSlices;

internal class RowFilter;

internal class RowSummary;

internal class SendTestPublication;

internal class ShowSlicersInline;

internal class ToggleDesignControls;

// Read by PivotTableOptionProvider and PivotTableViewOptionProvider (the Data tab and its old-UI split button).

internal class BreakHierarchy;

internal class RemoveSorting;

internal class RemoveOrdering;

// Read by AnalysisOptionProvider, AnalysisViewOptionProvider and CellSetViewOptionProvider (the analysis Data tab).

internal class DefaultDetailReportDrillThrough;

internal class RemoveSignFlipping;

internal class Transpose;
