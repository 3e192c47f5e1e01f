/*
 * Holds template variables as strings, nested variable sets or arrays of them, and turns them
 * recursively into a DotLiquid Hash for rendering.
 */
using OneOf;
using Scalar = OneOf.OneOf<string, ObmeDor.CalculationTemplates.TemplateVariables, ObmeDor.CalculationTemplates.TemplateVariables[]>;

namespace ObmeDor.CalculationTemplates;

using DotLiquid;
using Pelvazo.Collections;

public class TemplateVariables : Dictionary<string, Scalar>
{
    public Hash ToHash()
    {
        // Nested sets become nested Hashes and arrays become Hash arrays, so templates can use dot
        // access and loops.
        var items = this
            .ToDictionary(
                kvp => kvp.Key,
                kvp => kvp.Value.Match<object>(str => str,
                    variable => variable.ToHash(),
                    varables => varables.Select(v => v.ToHash()).ToArray()));
        var result = new Hash();
        result.Merge(items);
        return result;
    }
}
