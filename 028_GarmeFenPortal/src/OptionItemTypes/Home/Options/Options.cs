namespace GarmeFen.Portal.OptionItemTypes.Home.Options;

// Marker names of the Home tab's options group.

internal class Refresh;

internal class RemoveMissingFormattedMembers;

internal class Save;

internal class ShowFormattedMembers;
