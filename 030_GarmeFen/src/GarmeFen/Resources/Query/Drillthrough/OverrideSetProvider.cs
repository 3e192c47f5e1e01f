/*
 * Wraps a numeric template instance's drill-through override SetList in a FormulaConversion system
 * template.
 */
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
    public class OverrideSetProvider : IOverrideSetProvider
    {
        public ISet GetOverrideSet(NumericTemplateInstance sourceTemplateInstance)
        {
            if (!sourceTemplateInstance.HasDrillThroughOverride)
            {
                return null;
            }

            var overrideSet = sourceTemplateInstance.GetInstanceValue(sourceTemplateInstance.DrillThroughOverrideField) as SetList;

            // A missing override, a value that is not a SetList, or an empty one all yield null,
            // meaning no override.
            if (overrideSet == null || overrideSet.Sets.Count == 0)
            {
                return null;
            }

            return SystemTemplate.FormulaConversion(overrideSet);
        }
    }
}
