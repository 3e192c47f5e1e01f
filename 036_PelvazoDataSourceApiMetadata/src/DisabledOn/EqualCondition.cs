/*
 * Condition comparing two expressions. Either side may be a literal, a setting reference or a
 * nested condition.
 */
namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    public class EqualCondition : IDisabledOnCondition, IDisabledOnExpression
    {
        public IDisabledOnExpression LeftValue { get; set; }
        public IDisabledOnExpression RightValue { get; set; }
    }
}
