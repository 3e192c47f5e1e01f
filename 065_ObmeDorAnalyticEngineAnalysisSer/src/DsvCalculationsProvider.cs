/*
 * Gets the extra calculated columns a data source view should carry for one pipeline. Only data
 * source table loaders can yield columns. For those, the loader's data source is resolved, and the
 * first registered ISmartDataSourceCubeModel whose AppliesTo contains that source's package id
 * supplies the columns, copied into the DSV CalculatedColumn type. Every other loader kind, and a
 * source no model applies to, gives an empty array.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using CalculatedColumn = ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv.CalculatedColumn;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public class DsvCalculationsProvider
    {
        private readonly IReadOnlyList<ISmartDataSourceCubeModel> _dsvProviders;

        public DsvCalculationsProvider(IEnumerable<ISmartDataSourceCubeModel> dsvProviders)
        {
            // The sequence is copied once, so the injected enumerable is not enumerated again on
            // every call.
            _dsvProviders = dsvProviders.ToArray();
        }

        public IReadOnlyList<CalculatedColumn> DsvCalculations(IPipeline pipeline)
        {
            return pipeline.Match(
                dataSourceTableLoader: dataSourceTableLoader =>
                {
                    var dataSource = dataSourceTableLoader.Loader.DataSource.Resolve();

                    // When several models apply to the same package, their order decides, and only
                    // the first is used.
                    var provider = _dsvProviders.FirstOrDefault(p => p.AppliesTo.Contains(dataSource.PackageId));
                    if (provider == null)
                    {
                        return new CalculatedColumn[0];
                    }

                    return provider
                        .CalculatedColumns(dataSourceTableLoader, dataSource)
                        .Select(c => new CalculatedColumn(c.Name, c.Expression, c.ExpressionDataType))
                        .ToArray();
                },
                dataSourceQueryLoader: _ => new CalculatedColumn[0],
                dateSettingsLoader: _ => new CalculatedColumn[0],
                dataEntryLoader: _ => new CalculatedColumn[0],
                pipelineLoader: _ => new CalculatedColumn[0],
                warehouseQueryLoader: _ => new CalculatedColumn[0]);
        }
    }
}
