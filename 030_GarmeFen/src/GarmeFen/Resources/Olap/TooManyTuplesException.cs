/*
 * OLAP exception for sets over the tuple limit; the flag selects a user message that accounts for
 * disabled non-empty optimizations.
 */
using Pelvazo.Query;

namespace GarmeFen.Resources.Olap
{
    public class TooManyTuplesException : OlapException
    {
        public TooManyTuplesException(bool nonEmptyOptimizationsDisabled = false)
            : base("More than 4 billion tuples in set",
                nonEmptyOptimizationsDisabled
                    ? OlapText.QueryFailure_TooManyTuples_NonEmptyOptimizationDisabled
                    : OlapText.QueryFailure_TooManyTuples)
        {
        }
    }
}
