/*
 * Clause on one column with a Not flag; comparison subclasses add the values.
 */
namespace ObmeDor.SerializationModel
{
    public class SClassificationColumnClause : SClassificationClause
    {
        public SColumnReference Column { get; set; }
        public bool Not { get; set; }
    }
}
