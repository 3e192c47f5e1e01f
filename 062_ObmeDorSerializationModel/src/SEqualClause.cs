/*
 * Column clause testing equality against a value kept as a string.
 */
namespace ObmeDor.SerializationModel
{
    public class SEqualClause : SClassificationColumnClause
    {
        public string Value { get; set; }
    }
}
