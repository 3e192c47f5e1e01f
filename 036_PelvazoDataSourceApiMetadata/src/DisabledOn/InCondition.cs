/*
 * Condition pairing one expression with an array of candidate expressions to test against.
 */
namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    public class InCondition : IDisabledOnCondition, IDisabledOnExpression
    {
        public IDisabledOnExpression LeftExpression { get; set; }
        public IDisabledOnExpression[] Values { get; set; }
    }
}
