/*
 * Operand wrapping a fixed source value, stored as given without checks.
 */
namespace ObmeDor.DataSource.Filter;

public class LiteralOperand : IOperand
{
    public LiteralOperand(ISourceValue value)
    {
        Value = value;
    }
    
    public ISourceValue Value { get; }
}
