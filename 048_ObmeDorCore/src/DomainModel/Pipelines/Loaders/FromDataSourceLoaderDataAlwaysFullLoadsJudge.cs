/*
 * Decides whether a data source loader always does full loads, meaning its settings have no
 * incremental or partition settings and use the always-load strategy. Table loaders check each
 * data supplier's derived settings, and query loaders check their own settings.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = [typeof(IFromDataSourceLoaderDataAlwaysFullLoadsJudge)])]
    public class FromDataSourceLoaderDataAlwaysFullLoadsJudge : IFromDataSourceLoaderDataAlwaysFullLoadsJudge
    {
        private readonly IFromDataSourceTableLoaderDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider;

        public FromDataSourceLoaderDataAlwaysFullLoadsJudge(
            IFromDataSourceTableLoaderDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider)
        {
            this.derivedSourceLoadSettingsProvider = derivedSourceLoadSettingsProvider;
        }

        /// <summary>
        /// Returns null if the data source or any supplier is invalid. Otherwise it returns true if
        /// at least one supplier always full loads. A valid source with no suppliers makes All true
        /// and Any false, so the result is false.
        /// </summary>
        public bool? TableLoaderAlwaysFullLoads(IFromDataSourceTableLoader dataSourceTableLoader)
        {
            var sourceLoadSettingsResult = this.derivedSourceLoadSettingsProvider.GetDerivedSourceLoadSettings(dataSourceTableLoader);
            if (sourceLoadSettingsResult.IsDataSourceValid && sourceLoadSettingsResult.Settings.All(ds => ds.IsDataSupplierValid))
            {
                return sourceLoadSettingsResult.Settings.Any(ds => SourceLoadSettingsAlwaysFullLoads(ds.Settings));
            }

            return null;
        }

        public bool? QueryLoaderAlwaysFullLoads(IFromDataSourceQueryLoader dataSourceQueryLoader)
        {
            return SourceLoadSettingsAlwaysFullLoads(dataSourceQueryLoader.SourceLoadSettings);
        }

        /// <summary>
        /// All three conditions must hold; for example, AlwaysLoad with incremental settings
        /// present yields false.
        /// </summary>
        private static bool SourceLoadSettingsAlwaysFullLoads(DerivedSourceLoadSettings sourceLoadSettings)
        {
            return sourceLoadSettings is
            {
                IncrementalLoadSettings: null, PartitionLoadSettings: null,
                DataLoadingStrategy: DataLoadingStrategy.AlwaysLoad
            };
        }
    }
}
