namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    /// <summary>
    /// A node of a checked DisabledOn tree that yields a value: a literal, a setting reference or a
    /// condition (DisabledOnExpressionExtensions.Match).
    /// </summary>
    public interface IDisabledOnExpression
    {
    }
}
