namespace ObmeDor.SqlGraph;

public enum QJoinType
{
    Inner,
    LeftOuter,
    RightOuter,
    FullOuter,

    INNER = Inner,
    Left = LeftOuter,
    LEFT = LeftOuter,
    FullOuterJoin = FullOuter,
}

/// <summary>
/// A join of a select source on conditions that must all hold; an inner join unless told otherwise.
/// </summary>
public class QJoin
{
    private readonly List<IConstraint> _joinConstraints = new List<IConstraint>();

    public QJoin(ISelectSource joinTable, QJoinType joinType = QJoinType.Inner)
    {
        JoinTable = joinTable;
        JoinType = joinType;
    }

    public ISelectSource JoinTable { get; }

    public QJoinType JoinType { get; }

    public IReadOnlyList<IConstraint> JoinConstraints => _joinConstraints;

    public void AddConstraint(IConstraint constraint) => _joinConstraints.Add(constraint);
}

public enum ColumnSortOrder
{
    Ascending,
    Descending,

    ASC = Ascending,
    DESC = Descending,
    Desc = Descending,
}
