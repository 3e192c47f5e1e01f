/*
 * Negation node wrapping one child, which must be a condition.
 */
namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    public class NotCondition : IDisabledOnCondition, IDisabledOnExpression
    {
        public IDisabledOnCondition Condition { get; set; }
    }
}
