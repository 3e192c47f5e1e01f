/*
 * Tells whether a transform column aggregation can be applied to a data type. The aggregation is
 * passed with each call, so one stateless instance serves every check. Only Sum counts as
 * arithmetic here, and binary is the one type that also refuses Min, Max and First.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class AggregationTypeSupportedForDataTypeVisitor : IDataTypeVisitorWithArgument<ColumnAggregationType, bool>
    {
        /// <summary>
        /// Integer and numeric columns accept every aggregation type.
        /// </summary>
        public bool Visit(IntegerDataType dataType, ColumnAggregationType value)
        {
            return true;
        }

        public bool Visit(StringDataType dataType, ColumnAggregationType value)
        {
            return !ArithmeticAggregation(value);
        }

        /// <summary>
        /// String, date-time, boolean and date columns reject only Sum, so Max on a string column
        /// returns true.
        /// </summary>
        public bool Visit(DateTimeDataType dataType, ColumnAggregationType value)
        {
            return !ArithmeticAggregation(value);
        }

        public bool Visit(NumericDataType dataType, ColumnAggregationType value)
        {
            return true;
        }

        /// <summary>
        /// Binary is the most restricted type: Sum, Min, Max and First are all refused, and any
        /// other aggregation value passes.
        /// </summary>
        public bool Visit(BinaryDataType dataType, ColumnAggregationType value)
        {
            return !ArithmeticAggregation(value) && !ComparativeAggregation(value) && !FirstAggregation(value);
        }

        public bool Visit(BooleanDataType dataType, ColumnAggregationType value)
        {
            return !ArithmeticAggregation(value);
        }

        public bool Visit(DateDataType dataType, ColumnAggregationType value)
        {
            return !ArithmeticAggregation(value);
        }

        private static bool ComparativeAggregation(ColumnAggregationType aggregationType)
        {
            return aggregationType == ColumnAggregationType.Min || aggregationType == ColumnAggregationType.Max;
        }

        private static bool ArithmeticAggregation(ColumnAggregationType aggregationType)
        {
            return aggregationType == ColumnAggregationType.Sum;
        }
        
        private static bool FirstAggregation(ColumnAggregationType aggregationType)
        {
            return aggregationType == ColumnAggregationType.First;
        }
    }
}
