/*
 * Where content sits on a page, with horizontal and vertical choices together; Left is the zero
 * value.
 */
namespace GarmeFen.Resources.CellSets
{
    public enum PageAlignment
    {
        Left,
        Center,
        Right,
        Top,
        Bottom
    }
}
