/*
 * Works out what must be deleted along with a set of data sources. The requested ids are expanded
 * with their additional data sources, followed recursively. Every pipeline whose loader reads from
 * any of those sources is then found, and the base class's GetAllDependentsForDeletion expands
 * those pipeline ids into the full dependent set. The additional data sources are merged into that
 * set's data source list.
 */
namespace ObmeDor.UI.Helper.Dependencies
{
    using System.Collections.Generic;
    using Autofac.AttributeExtensions;
    using System.Linq;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Loaders;
    using ObmeDor.Core.Source;

    [InstancePerDependency]
    public class DataSourceDependentsForDeletionProvider : DependentObjectsForDeletionProvider, IDataSourceDependentsForDeletionProvider
    {
        public DataSourceDependentsForDeletionProvider(IReadOnlyModel model)
            : base(model)
        {
        }

        public IDependentObjectsForDeletion GetDependentsForDeletion(IReadOnlyList<DomainObjectId> dataSourceIds)
        {
            var additionalDataSources = GetAdditionalDataSourcesForDeletion(dataSourceIds).ToList();

            // Pipelines fed only by an additional data source are also collected, since both the
            // requested and the additional ids are matched.
            var objects = GetAllDependentsForDeletion(GetPipelinesIdsFromDataSources(dataSourceIds.Concat(additionalDataSources.Select(ds => ds.Id))).ToList());

            // Distinct drops sources found both in the base result and among the additional ones.
            return new DependentObjectsForDeletion(objects.DataSources.Concat(additionalDataSources).Distinct().ToList(), objects.Pipelines, objects.Relationships, objects.Lookups, objects.UnionSteps, objects.ProcessScriptPipelineReferences, objects.ManyToManyRelationships, objects.ReferenceRelationships);
        }

        private IEnumerable<DomainObjectId> GetPipelinesIdsFromDataSources(IEnumerable<DomainObjectId> dataSourceIds)
        {
            var dataSourceIdsList = dataSourceIds.ToList();

            // An empty id list yields no pipelines without scanning Model.AllPipelines.
            if (dataSourceIdsList.Any())
            {
                foreach (IPipeline pipeline in Model.AllPipelines)
                {
                    if (pipeline.Loader is IFromDataSourceLoader loader)
                    {
                        if (dataSourceIdsList.Contains(loader.DataSource.Id))
                        {
                            yield return pipeline.Id;
                        }
                    }
                }
            }
        }

        private IEnumerable<IConfiguredDataSource> GetAdditionalDataSourcesForDeletion(
            IEnumerable<DomainObjectId> dataSourceIds)
        {
            return dataSourceIds.SelectMany(dataSourceId =>
            {
                // First throws if an id has no matching data source in the model.
                var additionalDataSources = Model.DataSources.First(ds => ds.Id.Equals(dataSourceId)).AdditionalDataSources;
                // Descendants come before the sources that list them: if A lists B and B lists C,
                // A yields C then B.
                return GetAdditionalDataSourcesForDeletion(additionalDataSources.Select(ds => ds.Id))
                    .Concat(additionalDataSources);
            });
        }
    }
}
