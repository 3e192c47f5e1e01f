namespace GarmeFen.Portal.OptionItemTypes.Data.ColumnFilters;

// Marker names of the column filter choices (under Data.ColumnFilter).

internal class Empty;

internal class EmptyZero;

internal class None;
