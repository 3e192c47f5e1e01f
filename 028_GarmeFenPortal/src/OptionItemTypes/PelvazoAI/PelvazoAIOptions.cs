namespace GarmeFen.Portal.OptionItemTypes.PelvazoAI;

/// <summary>
/// PelvazoAI options.
/// </summary>
internal class AlwaysAvailable;

internal class UpdateDescription;
