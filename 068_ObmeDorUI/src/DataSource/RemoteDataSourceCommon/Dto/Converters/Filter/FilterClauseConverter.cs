/*
 * Converts filter clause groups between the domain clause model and the transfer model in both
 * directions. The injected group converter handles the group structure and receives this class's
 * per-clause methods as delegates. Each clause is then mapped by kind, and its data type, operand,
 * substring and literal values go to their own injected converters. Outbound, the clause's Match
 * chooses one of five shapes; inbound, the operator alone decides the shape, tested in a fixed
 * order that ends with comparisons. Operators with no mapping throw ArgumentOutOfRangeException in
 * either direction.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter
{
    using System;
    using System.Linq;
    using Autofac.AttributeExtensions;
    using Pelvazo.DataSourceProcess.Api.Dto.Filter;
    using ObmeDor.DataSource.Filter;
    using ClauseGroup = ObmeDor.DataSource.Filter.ClauseGroup<ObmeDor.DataSource.Filter.IClause>;

    [SingleInstance(As = new[] { typeof(IFilterClauseConverter) })]
    public class FilterClauseConverter : IFilterClauseConverter
    {
        // All five collaborators are set once in the constructor and only read afterwards, so the
        // shared single instance keeps no mutable state of its own.
        private readonly IDataSourceFilterClauseGroupConverter clauseGroupConverter;
        private readonly IDataTypeConverter dataTypeConverter;
        private readonly IOperandConverter operandConverter;
        private readonly ISubstringConverter substringConverter;
        private readonly ISourceValueConverter sourceValueConverter;

        public FilterClauseConverter(
            IDataSourceFilterClauseGroupConverter clauseGroupConverter,
            IDataTypeConverter dataTypeConverter,
            IOperandConverter operandConverter,
            ISubstringConverter substringConverter,
            ISourceValueConverter sourceValueConverter)
        {
            this.clauseGroupConverter = clauseGroupConverter;
            this.dataTypeConverter = dataTypeConverter;
            this.operandConverter = operandConverter;
            this.substringConverter = substringConverter;
            this.sourceValueConverter = sourceValueConverter;
        }

        public Pelvazo.DataSourceProcess.Api.Dto.Filter.ClauseGroup<FilterClause> ToSerializationModel(ClauseGroup clauseGroup)
        {
            // this.ToSerializationModel binds to the IClause overload, because the private static
            // overloads take operator enums and do not fit the delegate.
            return this.clauseGroupConverter.ToSerializationModel<IClause, FilterClause>(clauseGroup, this.ToSerializationModel);
        }

        public ClauseGroup FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.Filter.ClauseGroup<FilterClause> clauseGroup)
        {
            return this.clauseGroupConverter.FromSerializationModel<IClause, FilterClause>(clauseGroup, this.FromSerializationModel);
        }

        public FilterClause ToSerializationModel(IClause clause)
        {
            // Each lambda builds the transfer clause for one clause kind. Only the comparison, in
            // and isNull shapes set DataType; substring and unary string clauses leave it unset.
            // The in shape puts one LiteralFilterClauseExpression per value into the expression.
            // Its Select is lazy, so the values are converted when LiteralExpression is
            // enumerated, and again on each later enumeration, not when this clause is built.
            return clause.Match(
                comparison => new FilterClause
                {
                    Not = comparison.Not,
                    ClauseOperator = ToSerializationModel(comparison.Operator),
                    DataType = this.dataTypeConverter.ToSerializationModel(comparison.ColumnDataType),
                    ColumnName = comparison.ColumnName,
                    Expression = this.operandConverter.ToSerializationModel(comparison.Operand)
                },
                @in => new FilterClause
                {
                    Not = @in.Not,
                    ClauseOperator = FilterClauseOperator.In,
                    DataType = this.dataTypeConverter.ToSerializationModel(@in.ColumnDataType),
                    ColumnName = @in.ColumnName,
                    Expression = new FilterClauseExpression
                    {
                        LiteralExpression = @in.Values.Select(
                            v => new LiteralFilterClauseExpression { Value = this.sourceValueConverter.ToSerializationModel(v) })
                    }
                },
                isNull => new FilterClause
                {
                    Not = isNull.Not,
                    ClauseOperator = FilterClauseOperator.IsNull,
                    DataType = this.dataTypeConverter.ToSerializationModel(isNull.ColumnDataType),
                    ColumnName = isNull.ColumnName
                },
                substring => new FilterClause
                {
                    Not = substring.Not,
                    ClauseOperator = ToSerializationModel(substring.Operator),
                    ColumnName = substring.ColumnName,
                    Expression = this.substringConverter.ToSerializationModel(substring.Substring)
                },
                unaryString => new FilterClause
                {
                    // HasValue travels as the transfer form's IsWhiteSpace with Not flipped: the
                    // transfer form has no HasValue, and "has no value" (null, empty or blank) is
                    // what IsWhiteSpace asks.
                    Not = unaryString.Operator == UnaryStringOperator.HasValue ? !unaryString.Not : unaryString.Not,
                    ClauseOperator = ToSerializationModel(unaryString.Operator),
                    ColumnName = unaryString.ColumnName
                });
        }

        public IClause FromSerializationModel(FilterClause clause)
        {
            // The order of these tests decides the shape. String operators come first, then
            // IsNull, then In, and everything left is treated as a comparison. DataType is read
            // only for IsNull, In and comparison clauses.
            if (IsBinaryString(clause.ClauseOperator))
            {
                return new SubstringClause(
                    clause.ColumnName,
                    clause.Not,
                    BinaryStringOperatorFromSerializationModel(clause.ClauseOperator),
                    this.substringConverter.FromSerializationModel(clause.Expression));
            }

            if (IsUnaryString(clause.ClauseOperator))
            {
                // This reverses the outbound flip so a round trip keeps its meaning: HasValue with
                // Not false goes out as IsWhiteSpace with Not true and comes back as HasValue with
                // Not false. IsEmpty passes Not through unchanged.
                return new UnaryStringClause(
                    clause.ColumnName,
                    clause.ClauseOperator == FilterClauseOperator.IsWhiteSpace ? !clause.Not : clause.Not,
                    UnaryStringOperatorFromSerializationModel(clause.ClauseOperator));
            }

            if (clause.ClauseOperator == FilterClauseOperator.IsNull)
            {
                return new IsNullClause(
                    clause.ColumnName,
                    this.dataTypeConverter.FromSerializationModel(clause.DataType),
                    clause.Not);
            }

            if (clause.ClauseOperator == FilterClauseOperator.In)
            {
                // Expression and its LiteralExpression are read without null checks, so an In
                // clause must arrive with a literal list. An empty list yields an In clause with
                // no values. The value mapping is a lazy Select.
                return new InClause(
                    clause.ColumnName,
                    this.dataTypeConverter.FromSerializationModel(clause.DataType),
                    clause.Not,
                    clause.Expression.LiteralExpression.Select(e => e.Value).Select(this.sourceValueConverter.FromSerializationModel));
            }

            // Arguments are evaluated left to right, so the operator lookup runs before the
            // operand converter. An unmapped operator therefore throws before the operand
            // converter sees the expression.
            return new ComparisonClause(
                clause.ColumnName,
                this.dataTypeConverter.FromSerializationModel(clause.DataType),
                clause.Not,
                GetComparisonOperator(clause.ClauseOperator),
                this.operandConverter.FromSerializationModel(clause.Expression));
        }

        // BeginsWith, Contains and EndsWith are the three transfer operators read back as
        // substring clauses.
        private static bool IsBinaryString(FilterClauseOperator operatorType)
        {
            return operatorType == FilterClauseOperator.BeginsWith || operatorType == FilterClauseOperator.Contains || operatorType == FilterClauseOperator.EndsWith;
        }

        // BeginsWith is the transfer name for StartsWith; the other two keep their names.
        private static SubstringOperator BinaryStringOperatorFromSerializationModel(FilterClauseOperator clauseOperator)
        {
            switch (clauseOperator)
            {
                case FilterClauseOperator.BeginsWith:
                    return SubstringOperator.StartsWith;
                case FilterClauseOperator.Contains:
                    return SubstringOperator.Contains;
                case FilterClauseOperator.EndsWith:
                    return SubstringOperator.EndsWith;
                default:
                    throw new ArgumentOutOfRangeException(nameof(clauseOperator), clauseOperator, null);
            }
        }

        // This accepts exactly the two operators IsUnaryString admits. IsWhiteSpace becomes
        // HasValue, and the caller inverts Not to match.
        private static UnaryStringOperator UnaryStringOperatorFromSerializationModel(FilterClauseOperator clauseOperator)
        {
            switch (clauseOperator)
            {
                case FilterClauseOperator.IsEmpty:
                    return UnaryStringOperator.IsEmpty;
                case FilterClauseOperator.IsWhiteSpace:
                    return UnaryStringOperator.HasValue;
                default:
                    throw new ArgumentOutOfRangeException(nameof(clauseOperator), clauseOperator, null);
            }
        }

        private static bool IsUnaryString(FilterClauseOperator operatorType)
        {
            return operatorType == FilterClauseOperator.IsWhiteSpace || operatorType == FilterClauseOperator.IsEmpty;
        }

        // This is reached for any operator not claimed earlier. Anything besides the five
        // comparisons ends in ArgumentOutOfRangeException here.
        private static ComparisonOperator GetComparisonOperator(FilterClauseOperator operatorType)
        {
            switch (operatorType)
            {
                case FilterClauseOperator.Equal:
                    return ComparisonOperator.Equal;
                case FilterClauseOperator.GreaterThanOrEqual:
                    return ComparisonOperator.GreaterThanOrEqual;
                case FilterClauseOperator.GreaterThan:
                    return ComparisonOperator.GreaterThan;
                case FilterClauseOperator.LessThan:
                    return ComparisonOperator.LessThan;
                case FilterClauseOperator.LessThanOrEqual:
                    return ComparisonOperator.LessThanOrEqual;
                default:
                    throw new ArgumentOutOfRangeException(nameof(operatorType), operatorType, null);
            }
        }

        // Inverse of the inbound mapping: HasValue is sent as IsWhiteSpace, and the outbound
        // lambda inverts Not alongside it.
        private static FilterClauseOperator ToSerializationModel(UnaryStringOperator @operator)
        {
            switch (@operator)
            {
                case UnaryStringOperator.IsEmpty:
                    return FilterClauseOperator.IsEmpty;
                case UnaryStringOperator.HasValue:
                    return FilterClauseOperator.IsWhiteSpace;
                default:
                    throw new ArgumentOutOfRangeException(nameof(@operator), @operator, null);
            }
        }

        // StartsWith goes out as BeginsWith, the inverse of the inbound substring mapping.
        private static FilterClauseOperator ToSerializationModel(SubstringOperator @operator)
        {
            switch (@operator)
            {
                case SubstringOperator.StartsWith:
                    return FilterClauseOperator.BeginsWith;
                case SubstringOperator.Contains:
                    return FilterClauseOperator.Contains;
                case SubstringOperator.EndsWith:
                    return FilterClauseOperator.EndsWith;
                default:
                    throw new ArgumentOutOfRangeException(nameof(@operator), @operator, null);
            }
        }

        // Matches GetComparisonOperator one to one, so comparison operators round-trip unchanged.
        private static FilterClauseOperator ToSerializationModel(ComparisonOperator comparisonOperator)
        {
            switch (comparisonOperator)
            {
                case ComparisonOperator.Equal:
                    return FilterClauseOperator.Equal;
                case ComparisonOperator.GreaterThan:
                    return FilterClauseOperator.GreaterThan;
                case ComparisonOperator.GreaterThanOrEqual:
                    return FilterClauseOperator.GreaterThanOrEqual;
                case ComparisonOperator.LessThan:
                    return FilterClauseOperator.LessThan;
                case ComparisonOperator.LessThanOrEqual:
                    return FilterClauseOperator.LessThanOrEqual;
                default:
                    throw new ArgumentOutOfRangeException(nameof(comparisonOperator), comparisonOperator, null);
            }
        }
    }
}
