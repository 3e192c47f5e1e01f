/*
 * Makes a pivot table measurer. Create takes no arguments, so any inputs come from the factory
 * itself.
 */
namespace GarmeFen.Resources.CellSets
{
    public interface IPivotTableMeasurerFactory
    {
        IPivotTableMeasurer Create();
    }
}
