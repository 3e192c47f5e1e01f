/*
 * Column clause testing greater-than against a value kept as a string.
 */
namespace ObmeDor.SerializationModel
{
    public class SGreaterThanClause : SClassificationColumnClause
    {
        public string Value { get; set; }
    }
}
