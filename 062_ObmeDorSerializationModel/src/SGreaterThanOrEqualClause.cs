/*
 * Column clause testing greater-than-or-equal against a value kept as a string.
 */
namespace ObmeDor.SerializationModel
{
    public class SGreaterThanOrEqualClause : SClassificationColumnClause
    {
        public string Value { get; set; }
    }
}
