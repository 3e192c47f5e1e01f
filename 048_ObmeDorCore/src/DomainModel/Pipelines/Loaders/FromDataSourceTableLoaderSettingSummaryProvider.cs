/*
 * Builds a summary of a data-source table loader's settings. It covers the data source id, the
 * primary table's schema and name, one summary per virtual data supplier, the loader's overridden
 * source settings, its override settings and its global date filter settings. Supplier summaries
 * are sorted by data source id and source settings by key, so equal configurations give lists in
 * the same order whatever order the inputs arrive in. Each supplier gets its own parameter
 * resolver, built from the model, the loader and that supplier, before its settings are
 * summarised.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.DataSource.Api.Common;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders {
    public class FromDataSourceTableLoaderSettingSummaryProvider {
        private readonly DataSupplierSettingSummaryProvider dataSupplierSettingSummaryProvider;
        private readonly IDataSourceSettingSummaryProvider dataSourceSettingSummaryProvider;
        private readonly Filter.ILoaderGlobalDateFilterSettingsSummaryFactory globalDateFilterSettingsSummaryFactory;
        private readonly IDataSupplierParameterResolverFactory parameterResolverFactory;
        private readonly FromSourceLoaderOverrideSettingSummaryProvider loaderOverrideSettingSummaryProvider;
        private readonly IReadOnlyModel model;

        public FromDataSourceTableLoaderSettingSummaryProvider(DataSupplierSettingSummaryProvider dataSupplierSettingSummaryProvider, IDataSourceSettingSummaryProvider dataSourceSettingSummaryProvider, Filter.ILoaderGlobalDateFilterSettingsSummaryFactory loaderGlobalDateFilterSettingsSummaryFactory, IDataSupplierParameterResolverFactory parameterResolverFactory, FromSourceLoaderOverrideSettingSummaryProvider loaderOverrideSettingSummaryProvider, IReadOnlyModel model) {
            this.dataSupplierSettingSummaryProvider = dataSupplierSettingSummaryProvider;
            this.dataSourceSettingSummaryProvider = dataSourceSettingSummaryProvider;
            this.globalDateFilterSettingsSummaryFactory = loaderGlobalDateFilterSettingsSummaryFactory;
            this.parameterResolverFactory = parameterResolverFactory;
            this.loaderOverrideSettingSummaryProvider = loaderOverrideSettingSummaryProvider;
            this.model = model;
        }
        /// <summary>
        /// The cancellation token reaches only the per-supplier summaries; every other field is
        /// built without it.
        /// </summary>
        public FromDataSourceTableLoaderSettingSummary SummarizeSettings(IFromDataSourceTableLoader loader, CancellationToken cancellationToken) {
            // OrderBy is a stable sort, so suppliers that share a data source id keep the relative
            // order in which GetVirtualDataSuppliers returned them.
            List<DataSupplierSettingSummary> virtualDataSupplierSummaries = new VirtualDataSuppliersProvider().GetVirtualDataSuppliers(loader)
                .OrderBy(vds => vds.DataSource.Id.Value)
                .Select(vds => SummarizeDataSupplier(loader, vds, cancellationToken))
                .ToList();

            string dataSourceId = loader.DataSource.Id.ToString();
            // The null-conditional operators leave both table fields null when the loader has no
            // primary source table, instead of throwing.
            string primarySourceTableSchema = loader.PrimarySourceTable?.Schema;
            string primarySourceTable = loader.PrimarySourceTable?.Table;
            IReadOnlyList<ISDataSourceSetting> dataSourceSettings = SummarizeDataSourceSettings(loader);
            FromDataSourceTableLoaderSettingSummary summary = new FromDataSourceTableLoaderSettingSummary(
                DataSourceId: dataSourceId,
                PrimarySourceTableSchema: primarySourceTableSchema,
                PrimarySourceTable: primarySourceTable,
                DataSupplierSettings: virtualDataSupplierSummaries,
                DataSourceSettings: dataSourceSettings,
                OverrideSettings: loaderOverrideSettingSummaryProvider.SummarizeSettings(loader.OverrideSettings),
                GlobalDateFilterSettings: globalDateFilterSettingsSummaryFactory.CreateSummary(model, loader.GlobalDateFilterSettings)
            );
            return summary;
        }

        private DataSupplierSettingSummary SummarizeDataSupplier(IFromDataSourceTableLoader loader, IVirtualDataSupplier dataSupplier, CancellationToken cancellationToken) {
            // A separate resolver is created for each supplier, because the supplier itself is one
            // of its inputs alongside the model and loader.
            Parameters.IParameterResolver parameterResolver = parameterResolverFactory.Create(model, loader, dataSupplier);
            return dataSupplierSettingSummaryProvider.SummarizeSettings(parameterResolver, dataSupplier, loader.DataSourceSettingsOverrides, loader.FilterSettings, cancellationToken);
        }
        private IReadOnlyList<ISDataSourceSetting> SummarizeDataSourceSettings(IFromDataSourceTableLoader loader) {
            // Only the loader's own overrides are summarised here, not the source's effective
            // settings; ordering by key keeps the result the same across calls.
            List<ISDataSourceSetting> summary = dataSourceSettingSummaryProvider.SummarizeSettings(loader.DataSourceSettingsOverrides.Settings)
                .OrderBy(kv => kv.Key)
                .ToList();
            return summary;
        }
    }
}
