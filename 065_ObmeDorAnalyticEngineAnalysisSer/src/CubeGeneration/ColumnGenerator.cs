/*
 * Describes model columns as Analysis Services data items for the roles a column can play: key,
 * name, reference, inherited, parent-child and value. Every method except GenerateNameColumn
 * converts the model data type through ICubeDataTypeConverter. Every method except
 * GenerateInheritedColumn binds to the source table column through IColumnSourceGenerator. The
 * variants differ mainly in their null-processing and invalid-XML settings. Registered as one
 * shared instance under IColumnGenerator.
 */
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    [SingleInstance(As = new[] { typeof(IColumnGenerator) })]
    public class ColumnGenerator : IColumnGenerator
    {
        private readonly IColumnSourceGenerator _sourceGenerator;
        private readonly ICubeDataTypeConverter _converter;

        public ColumnGenerator(IColumnSourceGenerator sourceGenerator, ICubeDataTypeConverter converter)
        {
            _sourceGenerator = sourceGenerator;
            _converter = converter;
        }

        // Key columns map nulls to the unknown member and strip invalid XML characters; type and
        // size come from the converted model type.
        public DataItem GenerateKeyColumn(CColumn column)
        {
            var cubeDataType = GetDataType(column.DataType);

            return new DataItem
            {
                DataType = cubeDataType.DataType,
                DataSize = cubeDataType.Length,
                NullProcessing = ColumnNullProcessing.UnknownMember,
                InvalidXmlCharacters = InvalidXmlCharacters.Remove,
                Source = _sourceGenerator.Generate(column)
            };
        }

        public DataItem GenerateNameColumn(CColumn column)
        {
            // Name columns are always WChar whatever the model type; this constructor leaves
            // Length null, so DataSize is null too.
            var dataType = new CubeDataType(CubeModel.CubeDataType.WChar);
            return new DataItem
            {
                DataType = dataType.DataType,
                DataSize = dataType.Length,
                NullProcessing = ColumnNullProcessing.ZeroOrBlank,
                InvalidXmlCharacters = InvalidXmlCharacters.Remove,
                Source = _sourceGenerator.Generate(column)
            };
        }

        // Same as a key column but with no InvalidXmlCharacters setting, so that property keeps
        // its default.
        public DataItem GenerateReferenceColumn(CColumn column)
        {
            var cubeDataType = GetDataType(column.DataType);

            return new DataItem
            {
                DataType = cubeDataType.DataType,
                DataSize = cubeDataType.Length,
                NullProcessing = ColumnNullProcessing.UnknownMember,
                Source = _sourceGenerator.Generate(column)
            };
        }
        // Sets only the data type; the source is an inherited binding rather than a table column,
        // and no size, null processing or XML handling is set.
        public DataItem GenerateInheritedColumn(CColumn column)
        {
            var cubeDataType = GetDataType(column.DataType);

            return new DataItem
            {
                DataType = cubeDataType.DataType,
                Source = new Binding(BindingType.InheritedBinding)
            };
        }
        // Parent-child columns use automatic null processing instead of the unknown member that
        // keys use.
        public DataItem GenerateParentChildColumn(CColumn column)
        {
            var cubeDataType = GetDataType(column.DataType);

            return new DataItem
            {
                DataType = cubeDataType.DataType,
                DataSize = cubeDataType.Length,
                NullProcessing = ColumnNullProcessing.Automatic,
                InvalidXmlCharacters = InvalidXmlCharacters.Remove,
                Source = _sourceGenerator.Generate(column)
            };
        }

        // Value columns set no null processing; their size and invalid XML removal match key
        // columns.
        public DataItem GenerateValueColumn(CColumn column)
        {
            var cubeDataType = GetDataType(column.DataType);

            return new DataItem
            {
                DataType = cubeDataType.DataType,
                DataSize = cubeDataType.Length,
                Source = _sourceGenerator.Generate(column),
                InvalidXmlCharacters = InvalidXmlCharacters.Remove
            };
        }

        private CubeDataType GetDataType(ObmeDor.CubeModel.DataTypes.ICubeDataType columnDataType)
        {
            return _converter.ConvertToCubeDataType(columnDataType);
        }
    }
}
