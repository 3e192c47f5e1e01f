/*
 * Combines child clauses with one logical operator. Children may be groups themselves, so the
 * clauses form a tree; the child list starts empty.
 */
using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    public class SClassificationClauseGroup : SClassificationClause
    {
        public SLogicalOperator LogicalOperator { get; set; }

        public IList<SClassificationClause> Children { get; set; } = new List<SClassificationClause>();
    }
}
