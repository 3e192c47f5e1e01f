namespace GarmeFen.Portal.OptionItemTypes.Data.RowFilters;

// Marker names of the row filter choices (under Data.RowFilter).

internal class Empty;

internal class EmptyZero;

internal class None;
