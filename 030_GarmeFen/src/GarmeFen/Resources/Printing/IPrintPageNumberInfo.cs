/*
 * Read-only page-number settings: an inclusion flag, an alignment with a flag for whether it is
 * set, and a height in Points.
 */
namespace GarmeFen.Resources.Printing
{
    public interface IPrintPageNumberInfo
    {
        bool IncludeInPageNumbering { get; }
        bool HasAlignment { get; }
        PageNumbering Alignment { get; }
        Points Height { get; }
    }
}
