namespace GarmeFen.Portal.OptionItemTypes.Home.Printing;

// Marker names of the print items (page setup and printing).

internal class Margins;

internal class Orientation;

internal class PageNumbers;

internal class PageSize;

internal class Print;

internal class ViewerPrint;
