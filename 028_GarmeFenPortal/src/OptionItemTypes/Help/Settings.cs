namespace GarmeFen.Portal.OptionItemTypes.Help;

// Marker name of the Settings item (opens the settings pane: Main.Ribbon_ShowSettings).

internal class Settings;
