/*
 * Internal check that a formula container is valid for drillthrough; the method returns nothing.
 */
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
    internal interface IDrillThroughFormulaValidator
    {
        void EnsureIsValidForDrillThrough(IFormulaContainer formulaContainer);
    }
}
