/*
 * Builds the schema part of a data source view. The XS schema generator produces the schema
 * content from the model and warehouse connection. The schema's name comes from the identifiers
 * generator's schema id. Both inputs pass straight through, so this class only pairs the two
 * results into one object.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

internal class DataSourceViewSchemaGenerator : IDataSourceViewSchemaGenerator
{
    private IDataSourceViewXsSchemaGenerator _xsSchemaGenerator;
    private IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;

    public DataSourceViewSchemaGenerator(
        IDataSourceViewXsSchemaGenerator xsSchemaGenerator,
        IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
    {
        _xsSchemaGenerator = xsSchemaGenerator;
        _identifiersGenerator = identifiersGenerator;
    }

    public DataSourceViewSchema Generate(
        IReadOnlyModel model,
        IWarehouseConnectionInfo warehouseConnectionInfo)
    {
        return new()
        {
            Schema = _xsSchemaGenerator.Generate(model, warehouseConnectionInfo),
            Name = _identifiersGenerator.GenerateDataSourceViewSchemaId()
        };
    }
}
