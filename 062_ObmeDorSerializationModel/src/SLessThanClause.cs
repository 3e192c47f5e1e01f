/*
 * Column clause testing less-than against a value kept as a string.
 */
namespace ObmeDor.SerializationModel
{
    public class SLessThanClause : SClassificationColumnClause
    {
        public string Value { get; set; }
    }
}
