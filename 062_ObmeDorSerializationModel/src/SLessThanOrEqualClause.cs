/*
 * Column clause testing less-than-or-equal against a value kept as a string.
 */
namespace ObmeDor.SerializationModel
{
    public class SLessThanOrEqualClause : SClassificationColumnClause
    {
        public string Value { get; set; }
    }
}
