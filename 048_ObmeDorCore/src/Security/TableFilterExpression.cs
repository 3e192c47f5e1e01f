namespace ObmeDor.Core.Security
{
    /// <summary>
    /// A role's row filter on one table of the model: a DAX expression the table's rows must pass.
    /// </summary>
    public record TableFilterExpression(string TableName, string DaxFilterExpression);
}
