/*
 * A Literal that declares its own bool Value, so it can also serve as a condition in the
 * IDisabledOnCondition view.
 */
namespace Pelvazo.DataSource.Api.Metadata.DisabledOn;

public class BooleanLiteral : Literal, IDisabledOnCondition, IDisabledOnExpression
{
    public BooleanLiteral(bool value)
    {
        Value = value;
    }

    public bool Value { get; set; }
}
