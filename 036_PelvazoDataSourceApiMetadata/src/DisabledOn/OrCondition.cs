/*
 * Node holding two child conditions under an Or, shaped like AndCondition.
 */
namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    public class OrCondition : IDisabledOnCondition, IDisabledOnExpression
    {
        public IDisabledOnCondition LeftCondition { get; set; }
        public IDisabledOnCondition RightCondition { get; set; }
    }
}
