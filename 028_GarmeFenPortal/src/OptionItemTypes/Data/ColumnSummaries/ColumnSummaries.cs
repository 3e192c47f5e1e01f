namespace GarmeFen.Portal.OptionItemTypes.Data.ColumnSummaries;

// Marker names of the column summary choices (under Data.ColumnSummary).

internal class Average;

internal class Maximum;

internal class Minimum;

internal class Subtotal;

internal class Total;
