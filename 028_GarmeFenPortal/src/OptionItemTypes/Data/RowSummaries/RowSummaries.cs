namespace GarmeFen.Portal.OptionItemTypes.Data.RowSummaries;

// Marker names of the row summary choices (under Data.RowSummary).

internal class Average;

internal class Maximum;

internal class Minimum;

internal class Subtotal;

internal class Total;
