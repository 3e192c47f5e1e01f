namespace ObmeDor.SqlGraph;

/// <summary>
/// The comparisons of a <see cref="QTwoExpressionConstraint"/>. The callers name some of them in more
/// than one way; every such name stands for the same operator.
/// </summary>
public enum ConstraintOperator
{
    Equals,
    NotEquals,
    GreaterThan,
    LessThan,
    GreaterThanOrEqualTo,
    LessThanOrEqualTo,

    Equal = Equals,
    EqualTo = Equals,
    IsEqualTo = Equals,
    Equivalent = Equals,
    NotEqual = NotEquals,
    NotEqualTo = NotEquals,
    Greater = GreaterThan,
    LowerThan = LessThan,
    GreaterThanOrEqual = GreaterThanOrEqualTo,
    GreaterThanOrEquals = GreaterThanOrEqualTo,
    LessThanOrEqual = LessThanOrEqualTo,
    LessThanOrEquals = LessThanOrEqualTo,
}

public enum CompositeConstraintOperator
{
    And,
    Or,

    AND = And,
}

public enum NullConstraintOperator
{
    IsNull,
    IsNotNull,

    Null = IsNull,
    IsNot = IsNotNull,
}

/// <summary>
/// Compares two expressions, such as a column with a literal or the columns of two joined sources.
/// </summary>
public class QTwoExpressionConstraint : IConstraint
{
    public QTwoExpressionConstraint(IExpression leftExpression, ConstraintOperator @operator, IExpression rightExpression)
    {
        LeftExpression = leftExpression;
        Operator = @operator;
        RightExpression = rightExpression;
    }

    public IExpression LeftExpression { get; }

    public ConstraintOperator Operator { get; }

    public IExpression RightExpression { get; }

    public string GenerateSql(IConstraintSqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// Constraints joined by AND (unless told otherwise) or OR into one condition.
/// </summary>
public class QCompositeConstraint : IConstraint
{
    public QCompositeConstraint(IEnumerable<IConstraint> c, CompositeConstraintOperator @operator = CompositeConstraintOperator.And)
    {
        Constraints = c.ToList();
        Operator = @operator;
    }

    public IReadOnlyList<IConstraint> Constraints { get; }

    public CompositeConstraintOperator Operator { get; }

    public string GenerateSql(IConstraintSqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// Tests an expression for NULL or for a value.
/// </summary>
public class QNullConstraint : IConstraint
{
    public QNullConstraint(IExpression expression, NullConstraintOperator nullConstraintOperator)
    {
        Expression = expression;
        NullConstraintOperator = nullConstraintOperator;
    }

    public IExpression Expression { get; }

    public NullConstraintOperator NullConstraintOperator { get; }

    public string GenerateSql(IConstraintSqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// Holds when its inner constraint does not.
/// </summary>
public class QNotConstraint : IConstraint
{
    public QNotConstraint(IConstraint innerConstraint)
    {
        InnerConstraint = innerConstraint;
    }

    public IConstraint InnerConstraint { get; }

    public string GenerateSql(IConstraintSqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// Holds when the expression equals one of the values.
/// </summary>
public class QInConstraint : IConstraint
{
    public QInConstraint(IExpression expression, IEnumerable<IExpression> values)
    {
        Expression = expression;
        Values = values.ToList();
    }

    public IExpression Expression { get; }

    public IReadOnlyList<IExpression> Values { get; }

    public string GenerateSql(IConstraintSqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// Holds when a string expression matches a pattern of literal parts and wildcards, in order.
/// </summary>
public class QMatchConstraint : IConstraint
{
    public QMatchConstraint(IExpression expression, IEnumerable<MatchCondition> values)
    {
        Expression = expression;
        Values = values.ToList();
    }

    public IExpression Expression { get; }

    public IReadOnlyList<MatchCondition> Values { get; }

    public string GenerateSql(IConstraintSqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// A contains, starts-with or ends-with test of a string expression against a value or a column.
/// </summary>
public abstract class QStringConstraint : IConstraint
{
    protected QStringConstraint(IExpression expression, QStringCondition value)
    {
        Expression = expression;
        Value = value;
    }

    public IExpression Expression { get; }

    public QStringCondition Value { get; }

    public abstract string GenerateSql(IConstraintSqlGenerator generator);
}

/// <summary>
/// Compares against a literal string.
/// </summary>
public class QStringValueCondition : QStringCondition
{
    public QStringValueCondition(string value)
    {
        Value = value;
    }

    public string Value { get; }

    public override string GenerateSql(IConstraintSqlGenerator generator) => generator.GenerateSql(this);
}
