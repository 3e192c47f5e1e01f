/*
 * Read-only page setup for printing: size, orientation, margins and page-number settings.
 */
namespace GarmeFen.Resources.Printing
{
    public interface IPrintPageInfo
    {
        PrintPageSize PageSize { get; }
        PrintPageOrientation Orientation { get; }
        PrintMargins Margins { get; }
        IPrintPageNumberInfo PageNumberInfo { get; }
    }
}
