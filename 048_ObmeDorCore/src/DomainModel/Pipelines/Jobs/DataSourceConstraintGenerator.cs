/*
 * Maps each pipeline to one job constraint per distinct data source that its loader depends on.
 * The constraints are kept in one dictionary keyed by data source, so pipelines that share a
 * source use the same cache entry.
 */
using System.Collections.Generic;
using System.Linq;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    [SingleInstance(As = new[] {typeof(IDataSourceConstraintGenerator)})]
    public class DataSourceConstraintGenerator : IDataSourceConstraintGenerator
    {
        private readonly IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever;

        public DataSourceConstraintGenerator(IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever)
        {
            this.validDataSourceDependenciesRetriever = validDataSourceDependenciesRetriever;
        }

        public ILookup<IPipeline, DataSourceJobConstraint> GetConstraints(IEnumerable<IPipeline> pipelines)
        {
            // One cache serves every pipeline in this call. If pipelines A and B both use source
            // S, both look up S in the same dictionary.
            var constraints = new Dictionary<IConfiguredDataSource, DataSourceJobConstraint>();

            // Distinct drops a source that a pipeline lists more than once. ToDictionary throws if
            // the same pipeline appears twice in the input.
            return pipelines.ToDictionary(p => p, p => GetDataSources(p).Distinct().Select(ds => constraints.GetOrCreateNew(ds, CreateConstraint)))
                            .ToLookup();
        }

        private IEnumerable<IConfiguredDataSource> GetDataSources(IPipeline pipeline)
        {
            return validDataSourceDependenciesRetriever.GetDataSources(pipeline.Loader);
        }

        private static DataSourceJobConstraint CreateConstraint(IConfiguredDataSource dataSource)
        {
            return new DataSourceJobConstraint(dataSource);
        }
    }
}
