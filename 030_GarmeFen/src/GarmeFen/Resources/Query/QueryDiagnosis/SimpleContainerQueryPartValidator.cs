/*
 * Promotes single-child query parts to valid when their one child is already valid, so validity
 * spreads upward one wrapper at a time. Diagnose returns null on every path, and its only effect
 * is setting IsValid on the part passed in.
 */
using System.Collections.Generic;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;
using Tuple = Pelvazo.Query.QueryParts.Tuple;

namespace GarmeFen.Resources.Query.QueryDiagnosis {
    public class SimpleContainerQueryPartValidator : QueryDiagnosisValidator {
        /// <summary>
        /// The checks run in order and the first one satisfied returns. A part matching none, or
        /// with zero or several children, is left unchanged.
        /// </summary>
        public override QueryPartDiagnosis Diagnose(IQueryPart queryPart, IEnumerable<IQueryPart> ancestry) {
            // Component Container reporting [Geo].[World].Children.
            if (queryPart is SetComponentContainerSet element && element.Member.Value.IsValid == true) {
                element.IsValid = true; // -> <Set>[Geo]</Set>
                return null;
            }
            // Two valid components still leave the formula unmarked.
            if (queryPart is FormulaMember formulaMember && formulaMember.Formula.Components.Count == 1 && formulaMember.Formula.Components[0].IsValid == true) {
                formulaMember.IsValid = true; // -> <Member>[Geo]</Member>
                return null;
            }
            if (queryPart is Tuple tuple && tuple.Members.Count == 1 && tuple.Members[0].IsValid == true) {
                tuple.IsValid = true; // -> <Tuple>[Geo].[North America]</Tuple>
                return null;
            }
            if (queryPart is MemberSet sMemberSet && sMemberSet.Members.Count == 1 && sMemberSet.Members[0].IsValid == true) {
                sMemberSet.IsValid = true;
                return null;
            }
            // Only a one-set list qualifies, and it takes its validity from that set.
            if (queryPart is SetList set && set.Sets.Count == 1 && set.Sets[0].IsValid == true) {
                set.IsValid = true; // -> <Set>[Geo].[North America]</Set>
                return null;
            }
            return null;
        }
    }
}
