/*
 * Column clause holding a list of match conditions; the list has no default.
 */
using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    public class SMatchesClause : SClassificationColumnClause
    {
        public List<SMatchesCondition> Values { get; set; }
    }
}
