/*
 * Maps a numeric template instance to an ISet, given the expander and replacer it may call on.
 */
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
    public interface INumericFunctionToAnalogueMapper
    {
        ISet Map(NumericTemplateInstance sourceTemplateInstance, IFormulaExpander formulaMemberExpander, INumericFormulaInSetListReplacer numericFormulaInSetListReplacer);
    }
}
