/*
 * Decides whether two source data types may be used together. AreCompatible sends the first type
 * to one of six category helpers, and each helper looks up the second type in a fixed true/false
 * table. The tables agree pair by pair, so swapping the arguments never changes the answer, and
 * every type is compatible with itself. Date-time and date form one group, all numeric kinds
 * another, and binary matches only itself. Strings pair with everything except dates and binary.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    using Autofac.AttributeExtensions;
    using ObmeDor.DataSource.DataTypes;

    [SingleInstance(As = new[] { typeof(ISourceDataTypeCompatibilityChecker) })]
    public class SourceDataTypeCompatibilityChecker : ISourceDataTypeCompatibilityChecker
    {
        // The handlers are positional: string, date-time, date, binary, boolean, guid, float,
        // double, decimal, integer, long. Date-time and date share a table, as do all five numeric
        // kinds. For example, Integer against Boolean goes to IsCompatibleWithNumericData, whose
        // boolean entry is true.
        public bool AreCompatible(ISourceDataType dataType, ISourceDataType otherDataType)
        {
            return dataType.Match(_ => IsCompatibleWithStringData(otherDataType),
                                  _ => IsCompatibleWithDateData(otherDataType),
                                  _ => IsCompatibleWithDateData(otherDataType),
                                  _ => IsCompatibleWithBinaryData(otherDataType),
                                  _ => IsCompatibleWithBooleanData(otherDataType),
                                  _ => IsCompatibleWithGuidData(otherDataType),
                                  _ => IsCompatibleWithNumericData(otherDataType),
                                  _ => IsCompatibleWithNumericData(otherDataType),
                                  _ => IsCompatibleWithNumericData(otherDataType),
                                  _ => IsCompatibleWithNumericData(otherDataType),
                                  _ => IsCompatibleWithNumericData(otherDataType));
        }

        // Only date-time, date and binary are refused. Boolean, guid and every numeric kind are
        // accepted, and each of those helpers returns true for string in turn, so Guid with String
        // is true in either order.
        private static bool IsCompatibleWithStringData(ISourceDataType comparisonDataType)
        {
            return comparisonDataType.Match(StringDataTypeIsCompatible => true,
                                            DateTimeDataTypeIsCompatible => false,
                                            DateDataTypeIsCompatible => false,
                                            BinaryDataTypeIsCompatible => false,
                                            _ => true,
                                            _ => true,
                                            _ => true,
                                            _ => true,
                                            _ => true,
                                            _ => true,
                                            _ => true);
        }

        // Date-time and date accept each other but nothing else, not even string. A date-time type
        // can therefore meet a date type, while a string type cannot meet either.
        private static bool IsCompatibleWithDateData(ISourceDataType comparisonDataType)
        {
            return comparisonDataType.Match(StringDataTypeIsCompatible => false,
                                            DateTimeDataTypeIsCompatible => true,
                                            DateDataTypeIsCompatible => true,
                                            BinaryDataTypeIsCompatible => false,
                                            BooleanDataTypeIsCompatible => false,
                                            GuidDataTypeIsCompatible => false,
                                            FloatDataTypeIsCompatible => false,
                                            DoubleDataTypeIsCompatible => false,
                                            DecimalDataTypeIsCompatible => false,
                                            IntegerDataTypeIsCompatible => false,
                                            LongDataTypeIsCompatible => false);
        }

        // Binary is compatible only with binary, so binary against string, guid or any numeric
        // kind is false from either side.
        private static bool IsCompatibleWithBinaryData(ISourceDataType comparisonDataType)
        {
            return comparisonDataType.Match(StringDataTypeIsCompatible => false,
                                            DateTimeDataTypeIsCompatible => false,
                                            DateDataTypeIsCompatible => false,
                                            BinaryDataTypeIsCompatible => true,
                                            BooleanDataTypeIsCompatible => false,
                                            GuidDataTypeIsCompatible => false,
                                            FloatDataTypeIsCompatible => false,
                                            DoubleDataTypeIsCompatible => false,
                                            DecimalDataTypeIsCompatible => false,
                                            IntegerDataTypeIsCompatible => false,
                                            LongDataTypeIsCompatible => false);
        }

        // Boolean pairs with string and every numeric kind, matching the converter's numeric
        // parsers, which read "true" and "false" as 1 and 0. It refuses guid, although both
        // boolean and guid pair with string, so compatibility is not transitive.
        private static bool IsCompatibleWithBooleanData(ISourceDataType comparisonDataType)
        {
            return comparisonDataType.Match(StringDataTypeIsCompatible => true,
                                            DateTimeDataTypeIsCompatible => false,
                                            DateDataTypeIsCompatible => false,
                                            BinaryDataTypeIsCompatible => false,
                                            BooleanDataTypeIsCompatible => true,
                                            GuidDataTypeIsCompatible => false,
                                            FloatDataTypeIsCompatible => true,
                                            DoubleDataTypeIsCompatible => true,
                                            DecimalDataTypeIsCompatible => true,
                                            IntegerDataTypeIsCompatible => true,
                                            LongDataTypeIsCompatible => true);
        }

        // Guid pairs only with string and guid. Guid against any numeric kind or boolean is false,
        // and those helpers return false for guid as well.
        private static bool IsCompatibleWithGuidData(ISourceDataType comparisonDataType)
        {
            return comparisonDataType.Match(StringDataTypeIsCompatible => true,
                                            DateTimeDataTypeIsCompatible => false,
                                            DateDataTypeIsCompatible => false,
                                            BinaryDataTypeIsCompatible => false,
                                            BooleanDataTypeIsCompatible => false,
                                            GuidDataTypeIsCompatible => true,
                                            FloatDataTypeIsCompatible => false,
                                            DoubleDataTypeIsCompatible => false,
                                            DecimalDataTypeIsCompatible => false,
                                            IntegerDataTypeIsCompatible => false,
                                            LongDataTypeIsCompatible => false);
        }

        // The numeric kinds are all compatible with one another regardless of width or precision,
        // so Float with Long is true. They also accept string and boolean, and they refuse
        // date-time, date, binary and guid.
        private static bool IsCompatibleWithNumericData(ISourceDataType comparisonDataType)
        {
            return comparisonDataType.Match(StringDataTypeIsCompatible => true,
                                            DateTimeDataTypeIsCompatible => false,
                                            DateDataTypeIsCompatible => false,
                                            BinaryDataTypeIsCompatible => false,
                                            BooleanDataTypeIsCompatible => true,
                                            GuidDataTypeIsCompatible => false,
                                            FloatDataTypeIsCompatible => true,
                                            DoubleDataTypeIsCompatible => true,
                                            DecimalDataTypeIsCompatible => true,
                                            IntegerDataTypeIsCompatible => true,
                                            LongDataTypeIsCompatible => true);
        }
    }
}
