/*
 * Decides whether a measure aggregation can be applied to a column of a given data type, returning
 * true when it is allowed. The aggregation is fixed at construction, and each Visit overload tests
 * it against two groups: arithmetic (Sum, Average, LastNonEmpty) and comparative (Min, Max).
 */
using ObmeDor.Core.Analytics;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class MeasureAggregationTypeSupportedForDataTypeVisitor : IDataTypeVisitor<bool>
    {
        private readonly MeasureAggregationType _aggregationType;

        internal MeasureAggregationTypeSupportedForDataTypeVisitor(MeasureAggregationType aggregationType)
        {
            _aggregationType = aggregationType;
        }

        /// <summary>
        /// Integer and numeric columns accept every aggregation type.
        /// </summary>
        public bool Visit(IntegerDataType dataType)
        {
            return true;
        }

        /// <summary>
        /// String, binary and boolean columns reject both groups, so Min on a string column returns
        /// false; an aggregation outside both groups still passes.
        /// </summary>
        public bool Visit(StringDataType dataType)
        {
            return !ArithmeticAggregation() && !ComparativeAggregation();
        }

        /// <summary>
        /// Date-time and date columns reject only the arithmetic group, so Max on a date passes
        /// while Sum or Average fails.
        /// </summary>
        public bool Visit(DateTimeDataType dataType)
        {
            return !ArithmeticAggregation();
        }

        public bool Visit(NumericDataType dataType)
        {
            return true;
        }

        public bool Visit(BinaryDataType dataType)
        {
            return !ArithmeticAggregation() && !ComparativeAggregation();
        }

        public bool Visit(BooleanDataType dataType)
        {
            return !ArithmeticAggregation() && !ComparativeAggregation();
        }

        public bool Visit(DateDataType dataType)
        {
            return !ArithmeticAggregation();
        }

        private bool ComparativeAggregation()
        {
            return _aggregationType == MeasureAggregationType.Min || _aggregationType == MeasureAggregationType.Max;
        }

        /// <summary>
        /// LastNonEmpty is grouped with Sum and Average here, so it is refused on the same types
        /// they are.
        /// </summary>
        private bool ArithmeticAggregation()
        {
            return _aggregationType == MeasureAggregationType.Sum
                   || _aggregationType == MeasureAggregationType.Average
                   || _aggregationType == MeasureAggregationType.LastNonEmpty;
        }
    }
}
