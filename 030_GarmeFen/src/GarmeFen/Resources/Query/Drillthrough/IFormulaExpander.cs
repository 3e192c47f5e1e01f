/*
 * Expands a formula container into an ISet, using a supplied replacer for numeric formulas in set
 * lists.
 */
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
    public interface IFormulaExpander
    {
        ISet ExpandFormula(IFormulaContainer formulaContainer, INumericFormulaInSetListReplacer numericFormulaInSetListReplacer);
    }
}
