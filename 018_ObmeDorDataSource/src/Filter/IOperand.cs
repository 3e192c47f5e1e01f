namespace ObmeDor.DataSource.Filter;

/// <summary>
/// The right-hand side of a comparison: a column or a literal (OperandExtensions.Match).
/// </summary>
public interface IOperand
{
}
