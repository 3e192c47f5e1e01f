/*
 * Implements ISystemTemplateFactory by forwarding each member to the matching static
 * SystemTemplate member, holding no state.
 */
namespace Pelvazo.Query.QueryParts
{
    internal class SystemTemplateFactory : ISystemTemplateFactory
    {
        public NumericTemplateInstance TotalToDateNoAggregationOptimization(FormulaMember formula, IMember timeMember = null) => 
            SystemTemplate.TotalToDateNoAggregationOptimization(formula, timeMember);

        public MemberTemplateInstance CurrentMember => SystemTemplate.CurrentMember;
    }
}
