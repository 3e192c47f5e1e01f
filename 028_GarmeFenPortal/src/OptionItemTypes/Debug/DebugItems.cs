namespace GarmeFen.Portal.OptionItemTypes.Debug;

// Marker names of the Debug tab's items (read as OptionItemTypes.Debug.X).

internal class ViewMdx;

internal class ViewResourceXml;
