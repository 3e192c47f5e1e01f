/*
 * Abstract base for classification clauses; groups and column clauses derive from it.
 */
namespace ObmeDor.SerializationModel
{
    public abstract class SClassificationClause;
}
