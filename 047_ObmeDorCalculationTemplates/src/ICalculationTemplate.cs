/*
 * Pairs a template id with its raw Liquid text; the id is its own TypedString subclass, a type
 * distinct from other typed strings.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CalculationTemplates;

public interface ICalculationTemplate
{
    CalculationTemplateId Id { get; }
    string Value { get; }
}

public class CalculationTemplate : ICalculationTemplate
{
    public CalculationTemplate(CalculationTemplateId id, string value)
    {
        Id = id;
        Value = value;
    }

    public CalculationTemplateId Id { get; }
    public string Value { get; }
}

public class CalculationTemplateId : TypedString
{
    public CalculationTemplateId(string value) : base(value)
    {
    }
}
