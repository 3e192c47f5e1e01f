/*
 * Builds a string-typed concatenation node. Its parts can be given up front or added and removed
 * later, and the node then hands itself to the SQL generator.
 */
namespace ObmeDor.SqlGraph.Expressions;

using Pelvazo.Collections;
using DataTypes;

public class QConcat : IExpression {
    private readonly IList<IExpression> _partsToConcat = new List<IExpression>();

    public QConcat() { }

    public QConcat(IEnumerable<IExpression> partsToConcat): this() {
        _partsToConcat.AddRange(partsToConcat);
    }


    /// <summary>
    /// Returns this concatenation, so parts can be added in a chain.
    /// </summary>
    public QConcat AddPart(IExpression part) {
        _partsToConcat.Add(part);
        return this;
    }

    /// <summary>
    /// Removes only the first part that matches by the list's equality; a part that is not present
    /// is ignored.
    /// </summary>
    public void RemovePart(IExpression part) => _partsToConcat.Remove(part);

    /// <summary>
    /// Each read copies the parts into a new list, so a list taken earlier does not see later
    /// AddPart or RemovePart calls.
    /// </summary>
    public IReadOnlyList<IExpression> PartsToConcat => _partsToConcat.ToList();

    public SqlDataType DataType => SqlStringDataType.Default;

    public string GenerateSql(IQuerySqlGenerator generator) {
        return generator.GenerateSql(this);
    }
}
