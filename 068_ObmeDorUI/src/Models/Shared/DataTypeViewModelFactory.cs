/*
 * Builds the view model for a SqlGraph data type through a visitor: Build hands this object to the
 * data type's Accept, which calls back the matching Visit overload. String and Binary types give a
 * view model with their length, DateTime gives one with its time zone, and Integer, Numeric,
 * Boolean and Date get the base view model. The second Build overload first turns a UI DataType
 * and optional length into a SqlGraph type through DataTypeFactory, so it inherits that factory's
 * failures on a null length or an unsupported type.
 */
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.UI.Models.Shared
{
    public class DataTypeViewModelFactory : IDataTypeVisitor<DataTypeViewModel>
    {
        public DataTypeViewModel Build(global::ObmeDor.SqlGraph.DataTypes.DataType dataType)
        {
            return dataType.Accept(this);
        }

        public DataTypeViewModel Build(DataType dataType, int? length)
        {
            return Build(ResolveDataType(dataType, length));
        }

        private static global::ObmeDor.SqlGraph.DataTypes.DataType ResolveDataType(DataType dataType, int? length)
        {
            return new DataTypeFactory().CreateDataType(dataType, length);
        }

        public DataTypeViewModel Visit(IntegerDataType dataType)
        {
            return new DataTypeViewModel(dataType);
        }

        public DataTypeViewModel Visit(StringDataType dataType)
        {
            return new VariableLengthDataTypeViewModel(dataType);
        }

        public DataTypeViewModel Visit(DateTimeDataType dataType)
        {
            return new DateTimeDataTypeViewModel(dataType);
        }


        public DataTypeViewModel Visit(NumericDataType dataType)
        {
            return new DataTypeViewModel(dataType);
        }

        public DataTypeViewModel Visit(BinaryDataType dataType)
        {
            return new VariableLengthDataTypeViewModel(dataType);
        }

        public DataTypeViewModel Visit(BooleanDataType dataType)
        {
            return new DataTypeViewModel(dataType);
        }


        public DataTypeViewModel Visit(DateDataType dataType)
        {
            return new DataTypeViewModel(dataType);
        }
    }
}
