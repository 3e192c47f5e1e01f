/*
 * Builds built-in templates: total-to-date for a formula member, and current-member.
 */
using System.Xml.Serialization;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query.QueryParts
{
    public interface ISystemTemplateFactory
    {
        /// <summary>
        /// timeMember is optional and null by default.
        /// </summary>
        NumericTemplateInstance TotalToDateNoAggregationOptimization(FormulaMember formula, IMember timeMember = null);
        MemberTemplateInstance CurrentMember { get; }
    }
}
