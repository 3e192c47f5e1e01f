/*
 * Maps a loader, or its state counterpart, to the data source reference it carries. Only table and
 * query loaders have one, and every other loader kind yields null.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Loader
{
    [SingleInstance]
    public class LoaderDataSourceReferenceFinder
    {
        public IDataSourceReference GetLoaderDataSourceReference(ILoader loader)
        {
            return loader.Match(
                dataSourceTableLoader => dataSourceTableLoader.DataSource,
                dataSourceQueryLoader => dataSourceQueryLoader.DataSource,
                dateSettingsLoader => null,
                dataEntryLoader => null,
                pipelineLoader => null,
                warehouseQueryLoader => null
            );
        }
        
        /// <summary>
        /// Mirrors the ILoader overload case for case on loader state and returns the state form of
        /// the reference, so the same loader kinds report a data source in both forms.
        /// </summary>
        public IDataSourceReferenceState GetLoaderDataSourceReference(ILoaderState loader)
        {
            return loader.Match(
                dataSourceTableLoader => dataSourceTableLoader.DataSource,
                dataSourceQueryLoader => dataSourceQueryLoader.DataSource,
                dateSettingsLoader => null,
                dataEntryLoader => null,
                pipelineLoader => null,
                warehouseQueryLoader => null
            );
        }
    }
}
