/*
 * Builds the XML-schema column element for one data source view column, either a plain warehouse
 * column or a calculated column. Both overloads ask the type converter for the XS type. When the
 * converter reports no length they emit a bare DataType name. When it reports a length they emit a
 * SimpleType restriction that carries the length as MaxLength. Exactly one of the two is set.
 */
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.Relational;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

[SingleInstance(As = [typeof(IDataSourceViewXsColumnElementGenerator)])]
internal class DataSourceViewXsColumnElementGenerator : IDataSourceViewXsColumnElementGenerator {
    private readonly IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;
    private readonly IXsDataTypeConverter _xsDataTypeConverter;

    public DataSourceViewXsColumnElementGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator, IXsDataTypeConverter xsDataTypeConverter) {
        _identifiersGenerator = identifiersGenerator;
        _xsDataTypeConverter = xsDataTypeConverter;
    }

    public DataSourceViewXsColumnElement Generate(WarehouseTableColumn column) {
        var xsDataType = _xsDataTypeConverter.ToXsDataType(column.DataType);
        // IsKey fills the constructor argument that the calculated-column overload names
        // isMandatory. DataType and SimpleType are mutually exclusive. For example, a converter
        // result with XsName N and Length 50 leaves DataType null and yields a restriction with
        // Base N and MaxLength "50". A null Length gives DataType N and no SimpleType.
        return new DataSourceViewXsColumnElement(column.IsKey) {
            Name = _identifiersGenerator.GenerateColumnId(column),
            DbColumnName = column.Name,
            FriendlyName = column.Name,
            DataType = xsDataType.Length is not null ? null : xsDataType.XsName,
            SimpleType = xsDataType.Length is not { } length ? null : new DataSourceViewXsSimpleType {
                Restriction = new DataSourceViewXsTypeRestriction {
                    Base = xsDataType.XsName,
                    MaxLength = new DataSourceViewXsMaxLength {
                        Value = length.ToString()
                    }
                }
            }
        };
    }

    public DataSourceViewXsColumnElement Generate(CalculatedColumn column) {
        // The expression's data type is first mapped to a SQL data type, so the same converter
        // used for warehouse columns can produce the XS type.
        var xsDataType = _xsDataTypeConverter.ToXsDataType(column.ExpressionDataType.ToSqlDataType());
        // Calculated columns are always mandatory. Unlike warehouse columns, they are also marked
        // logical and read-only, and they carry their SQL expression as the computed column
        // expression.
        return new DataSourceViewXsColumnElement(isMandatory: true) {
            Name = _identifiersGenerator.GenerateColumnId(column),
            DbColumnName = column.Name,
            FriendlyName = column.Name,
            DataType = xsDataType.Length is not null ? null : xsDataType.XsName,
            SimpleType = xsDataType.Length is not { } length ? null : new DataSourceViewXsSimpleType {
                Restriction = new DataSourceViewXsTypeRestriction {
                    Base = xsDataType.XsName,
                    MaxLength = new DataSourceViewXsMaxLength {
                        Value = length.ToString()
                    }
                }
            },
            IsLogical = "True",
            ReadOnly = "true",
            ComputedColumnExpression = column.Expression
        };
    }
}
