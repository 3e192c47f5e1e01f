namespace GarmeFen.Portal.OptionItemTypes.Home.ExportTypes;

// Marker names of the export formats offered under Home.Export.

internal class ChartImage;

internal class Csv;

internal class OpenXml;

internal class Pdf;
