/*
 * Decides whether two column data types can be joined in a cube relationship. The visited type is
 * one side and the argument is the other. Each type matches only its own kind, except date and
 * date-time, which are accepted together in either direction.
 */
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Validation.RelationshipMapping
{
    internal class CompatibleDataTypesForCubeRelationshipVisitor : IDataTypeVisitorWithArgument<DataType, bool>
    {
        /// <summary>
        /// An exact kind match is required, so an integer column paired with a numeric column
        /// returns false.
        /// </summary>
        public bool Visit(IntegerDataType dataType, DataType value)
        {
            return value is IntegerDataType;
        }

        public bool Visit(StringDataType dataType, DataType value)
        {
            return value is StringDataType;
        }

        /// <summary>
        /// Date-time pairs with date as well, and the DateDataType overload accepts the same pair,
        /// so the check gives the same answer whichever side is visited.
        /// </summary>
        public bool Visit(DateTimeDataType dataType, DataType value)
        {
            return value is DateTimeDataType || value is DateDataType;
        }

        public bool Visit(NumericDataType dataType, DataType value)
        {
            return value is NumericDataType;
        }

        public bool Visit(BinaryDataType dataType, DataType value)
        {
            return value is BinaryDataType;
        }

        public bool Visit(BooleanDataType dataType, DataType value)
        {
            return value is BooleanDataType;
        }

        public bool Visit(DateDataType dataType, DataType value)
        {
            return value is DateTimeDataType || value is DateDataType;
        }
    }
}
