/*
 * Builds a data source view from two injected parts. The identifiers generator supplies the data
 * source id, the view's id and its name. The schema generator builds the schema from the model and
 * warehouse connection, which are passed to it unchanged. The class keeps no state beyond these
 * two collaborators, so each Generate call is independent of earlier ones.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

internal class DataSourceViewGenerator : IDataSourceViewGenerator
{
    private IDataSourceViewSchemaGenerator _schemaGenerator;
    private IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;

    public DataSourceViewGenerator(
        IDataSourceViewSchemaGenerator schemaGenerator,
        IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
    {
        _schemaGenerator = schemaGenerator;
        _identifiersGenerator = identifiersGenerator;
    }

    public DataSourceView Generate(IReadOnlyModel model, IWarehouseConnectionInfo warehouseConnectionInfo)
    {
        return new()
        {
            DataSourceId = _identifiersGenerator.GenerateDataSourceId(),
            Id = _identifiersGenerator.GenerateDataSourceViewId(),
            Name = _identifiersGenerator.GenerateDataSourceViewName(),
            Schema = _schemaGenerator.Generate(model, warehouseConnectionInfo)
        };
    }
}
