namespace GarmeFen.Portal.OptionItemTypes.Data;

// Marker name of a drill-through Data tab item, read by DrillThroughOptionProvider and CellSetViewOptionProvider.
internal class MaxResults;
