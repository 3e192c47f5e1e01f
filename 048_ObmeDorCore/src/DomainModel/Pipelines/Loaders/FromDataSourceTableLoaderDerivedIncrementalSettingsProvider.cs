/*
 * Derives incremental load settings for every virtual data supplier of a table loader. An invalid
 * data source yields an invalid result with an empty settings list. Otherwise the data source is
 * resolved once, and its incremental settings are passed, together with the loader and each
 * supplier, to the per-supplier provider. The result holds one entry per supplier, in supplier
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] {typeof(IFromDataSourceTableLoaderDerivedIncrementalSettingsProvider)})]
    public class FromDataSourceTableLoaderDerivedIncrementalSettingsProvider : IFromDataSourceTableLoaderDerivedIncrementalSettingsProvider
    {
        private IDataSupplierDerivedIncrementalSettingsProvider dataSupplierDerivedIncrementalSettingsProvider;
        private IVirtualDataSuppliersProvider virtualDataSuppliersProvider;

        public FromDataSourceTableLoaderDerivedIncrementalSettingsProvider(IDataSupplierDerivedIncrementalSettingsProvider dataSupplierDerivedIncrementalSettingsProvider, IVirtualDataSuppliersProvider virtualDataSuppliersProvider)
        {
            this.dataSupplierDerivedIncrementalSettingsProvider = dataSupplierDerivedIncrementalSettingsProvider;
            this.virtualDataSuppliersProvider = virtualDataSuppliersProvider;
        }

        public IFromDataSourceTableLoaderDerivedIncrementalSettingsResult GetDerivedIncrementalLoadSettings(IFromDataSourceTableLoader loader)
        {
            // Resolve is only reached after IsValid passes, so it is never called for an invalid
            // data source.
            if (!loader.DataSource.IsValid)
            {
                return new InvalidFromDataSourceTableLoaderDerivedIncrementalSettingsResult();
            }
            var dataSource = loader.DataSource.Resolve();
            // ToList evaluates every supplier immediately, so the result holds finished
            // per-supplier results, any of which may itself be invalid. Zero suppliers gives an
            // empty but valid result.
            return new ValidFromDataSourceTableLoaderDerivedIncrementalSettingsResult(virtualDataSuppliersProvider.GetVirtualDataSuppliers(loader).Select(ds => dataSupplierDerivedIncrementalSettingsProvider.GetDerivedIncrementalLoadSettings(loader, ds, dataSource.IncrementalLoadSettings)).ToList());
        }
    }

    public class ValidFromDataSourceTableLoaderDerivedIncrementalSettingsResult : IFromDataSourceTableLoaderDerivedIncrementalSettingsResult
    {
        public ValidFromDataSourceTableLoaderDerivedIncrementalSettingsResult(IReadOnlyList<IDataSupplierDerivedIncrementalSettingsResult> settings)
        {
            this.Settings = settings;
        }

        public bool IsDataSourceValid
        {
            get
            {
                return true;
            }
        }

        public IReadOnlyList<IDataSupplierDerivedIncrementalSettingsResult> Settings { get; }
    }

    public class InvalidFromDataSourceTableLoaderDerivedIncrementalSettingsResult : IFromDataSourceTableLoaderDerivedIncrementalSettingsResult
    {
        public bool IsDataSourceValid
        {
            get
            {
                return false;
            }
        }

        public IReadOnlyList<IDataSupplierDerivedIncrementalSettingsResult> Settings
        {
            get
            {
                // A new empty list is returned on each read, so callers can iterate Settings
                // without first checking IsDataSourceValid.
                return new List<IDataSupplierDerivedIncrementalSettingsResult>();
            }
        }
    }
}
