/*
 * The order in which pages follow one another; DownThenOver is the zero value and so the default.
 */
namespace GarmeFen.Resources.CellSets
{
    public enum PageOrder
    {
        DownThenOver,
        OverThenDown
    }
}
