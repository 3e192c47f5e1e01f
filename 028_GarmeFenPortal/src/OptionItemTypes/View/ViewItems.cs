namespace GarmeFen.Portal.OptionItemTypes.View;

// Marker names of the View tab's items read as OptionItemTypes.View.X; ViewOptions.cs holds the others.

internal class FreezePanes;

internal class PageRows;

internal class XAxisOnly;

internal class YAxisOnly;

// Read by PivotTableOptionProvider and PivotTableViewOptionProvider (the table view toggles).

internal class ShowHiddenMembers;

internal class EnableLinkAttributes;
