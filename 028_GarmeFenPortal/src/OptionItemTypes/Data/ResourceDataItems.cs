namespace GarmeFen.Portal.OptionItemTypes.Data;

// Marker names of a resource's Data tab items (ResourceOptionProvider builds them; the container's
// option provider maps them to its handlers).

internal class ChangeDataSource;

internal class RefreshData;
