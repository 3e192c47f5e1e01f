/*
 * Immutable table display settings for paging, frozen panes, member gradients, shown axes and link
 * attributes; every member defaults to zero or false.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel
{
    public record TableAppearance
    {
        public bool MemberGradient { get; init; }
        public bool FreezePanes { get; init; }
        public int ColumnsPerPage { get; init; }
        public int RowsPerPage { get; init; }
        public DisplayAxis DisplayAxes { get; init; }

        public bool DisableLinkAttributes { get; init; }
    }
}
