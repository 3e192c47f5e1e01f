namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    /// <summary>
    /// A node that yields true or false; every condition can also stand where a value is expected.
    /// </summary>
    public interface IDisabledOnCondition : IDisabledOnExpression
    {
    }
}
