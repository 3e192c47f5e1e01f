namespace GarmeFen.Portal.OptionItemTypes;

/// <summary>
/// Marker name of the separator option item.
/// </summary>
internal class Separator;
