namespace ObmeDor.SqlGraph.Expressions;

using DataTypes;

/// <summary>
/// The default expression, or the alternate where it is NULL; both are cast to their common type.
/// </summary>
public class QIsNull : IExpression
{
    public QIsNull(IExpression defaultExpression, IExpression alternateExpression)
    {
        DefaultExpression = defaultExpression;
        AlternateExpression = alternateExpression;
    }

    public IExpression DefaultExpression { get; }

    public IExpression AlternateExpression { get; }

    /// <summary>
    /// The common type of both expressions; where only one type is known, that one.
    /// </summary>
    public SqlDataType DataType =>
        DefaultExpression.DataType is { } defaultType && AlternateExpression.DataType is { } alternateType
            ? defaultType.GetCommonDataType(alternateType)
            : DefaultExpression.DataType ?? AlternateExpression.DataType;

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// The length of a string in characters.
/// </summary>
public class QStringLength : IExpression
{
    public QStringLength(IExpression stringExpression)
    {
        StringExpression = stringExpression;
    }

    public IExpression StringExpression { get; }

    public SqlDataType DataType => new SqlIntegerDataType();

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

public enum DateAddUnits
{
    Days,

    Day = Days,
}

/// <summary>
/// A date moved on by a number of date parts.
/// </summary>
public class QDateAdd : IExpression
{
    public QDateAdd(IExpression dateExpression, IExpression numberExpression, DateAddUnits datePart)
    {
        DateExpression = dateExpression;
        NumberExpression = numberExpression;
        DatePart = datePart;
    }

    public IExpression DateExpression { get; }

    public IExpression NumberExpression { get; }

    public DateAddUnits DatePart { get; }

    public SqlDataType DataType => DateExpression.DataType;

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// The precision a date difference is measured in; the difference is a fractional number of days.
/// </summary>
public enum DateDifferenceUnits
{
    Seconds,

    Day = Seconds,
}

/// <summary>
/// The time from a start to an end date as a fractional number of days.
/// </summary>
public class QDateDiff : IExpression
{
    public QDateDiff(IExpression startDateExpression, IExpression endDateExpression, DateDifferenceUnits differenceUnits)
    {
        StartDateExpression = startDateExpression;
        EndDateExpression = endDateExpression;
        DifferenceUnits = differenceUnits;
    }

    public IExpression StartDateExpression { get; }

    public IExpression EndDateExpression { get; }

    public DateDifferenceUnits DifferenceUnits { get; }

    public SqlDataType DataType => new SqlDecimalDataType();

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// Formats of dates as digits only, such as 202403 or 20240315.
/// </summary>
public enum DateFormat
{
    YearMonth,
    YearMonthDay,

    ShortMonth = YearMonth,
    Short = YearMonthDay,
}

/// <summary>
/// A date written as a string in one of the <see cref="DateFormat"/>s.
/// </summary>
public class QDateFormat : IExpression
{
    public QDateFormat(IExpression expression, DateFormat format)
    {
        Expression = expression;
        Format = format;
    }

    public IExpression Expression { get; }

    public DateFormat Format { get; }

    public SqlDataType DataType => new SqlStringDataType(8);

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// A named parameter of a calculation template with the value it resolved to; it is written as that
/// value.
/// </summary>
public class QParameter : IExpression
{
    public QParameter(string key, QLiteral value)
    {
        Key = key;
        Value = value;
    }

    public string Key { get; }

    public QLiteral Value { get; }

    public SqlDataType DataType => Value.DataType;

    public string GenerateSql(IQuerySqlGenerator generator) => Value.GenerateSql(generator);
}

/// <summary>
/// A calculation template rendered with its variables, its tokens then replaced.
/// </summary>
public class QCalculationTemplate : IExpression
{
    public QCalculationTemplate(
        ObmeDor.CalculationTemplates.ICalculationTemplate template,
        KeyedTemplateExpressions variables,
        IEnumerable<ISqlTokenReplacer> tokenReplacers)
    {
        Template = template;
        Variables = variables;
        TokenReplacers = tokenReplacers;
    }

    public ObmeDor.CalculationTemplates.ICalculationTemplate Template { get; }

    public KeyedTemplateExpressions Variables { get; }

    public IEnumerable<ISqlTokenReplacer> TokenReplacers { get; }

    /// <summary>
    /// Not known: the template decides the type of what it renders.
    /// </summary>
    public SqlDataType DataType => null;

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}
