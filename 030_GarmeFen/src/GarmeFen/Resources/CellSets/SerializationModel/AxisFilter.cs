/*
 * Which axis entries are filtered out: none, empty ones, or empty-or-zero ones; None is the zero
 * value.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel
{
    public enum AxisFilter
    {
        None, Empty, EmptyOrZero
    }
}
