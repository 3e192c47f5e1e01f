namespace GarmeFen.Portal.OptionItemTypes.Data.AggregatePositions;

// Marker names of the aggregate position choices (under Data.AggregatePosition).

internal class AggregateFirst;

internal class AggregateLast;

internal class Default;
