/*
 * Adds the data-source or source-table column to a pipeline's keys when rows can differ in that
 * value. ShouldAddKeyFor lets every non-table loader through. For a data-source table loader it
 * lists the virtual data suppliers, projects each through the selector, and allows the key only
 * when the distinct values are not singular. AddToKeys then needs the column in the loader's
 * staging schema. It adds a loader key if the loader already has a primary key, and separately a
 * warehouse key if analytics has a primary key and the pipeline schema holds the column.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    /// <summary>
    /// Registered with Autofac as one shared instance. Its only state is the two readonly
    /// dependencies, so calls do not affect each other.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDataSupplierKeyColumnsUpdater) })]
    public class DataSupplierKeyColumnsUpdater : IDataSupplierKeyColumnsUpdater
    {
        private readonly IDataSupplierTransformSchema dataSupplierTransformSchema;
        private readonly IVirtualDataSuppliersProvider dataSuppliersProvider;

        public DataSupplierKeyColumnsUpdater(
            IDataSupplierTransformSchema dataSupplierTransformSchema,
            IVirtualDataSuppliersProvider dataSuppliersProvider)
        {
            this.dataSupplierTransformSchema = dataSupplierTransformSchema;
            this.dataSuppliersProvider = dataSuppliersProvider;
        }
        
        public void AddDataSourceColumnToKeys(IPipeline pipeline)
        {
            if (this.ShouldAddKeyFor(pipeline, d => d.DataSource))
            {
                AddToKeys(pipeline, dataSupplierTransformSchema.DataSourceColumn);
            }
        }
        
        public void AddSourceTableColumnToKeys(IPipeline pipeline)
        {
            if (this.ShouldAddKeyFor(pipeline, d => d.TableId))
            {
                AddToKeys(pipeline, dataSupplierTransformSchema.SourceTableColumn);
            }
        }

        // Example: if the suppliers' DataSource values are A, A, B, Distinct gives {A, B}, which
        // is not singular, so the key is added. If they are all A, the key is skipped.
        private bool ShouldAddKeyFor<T>(IPipeline pipeline, Func<IVirtualDataSupplier, T> selector)
        {
            // Match returns the table loader itself and null for every other loader kind.
            var dataSourceTableLoader = pipeline.Loader.Match(
                dataSourceTableLoader => dataSourceTableLoader,
                dataSourceQueryLoader => null,
                dateSettingsLoader => null,
                dataEntryLoader => null,
                pipelineLoader => null,
                warehouseQueryLoader => null);

            // A non-table loader short-circuits to true without querying the supplier provider.
            return dataSourceTableLoader == null ||
                !dataSuppliersProvider
                    .GetVirtualDataSuppliers(dataSourceTableLoader)
                    .Select(selector)
                    .Distinct()
                    .IsSingular();
        }        

        private static void AddToKeys(IPipeline pipeline, IColumn column)
        {
            // A column absent from the staging schema gets no key of either kind.
            if (pipeline.Loader.StagingSchema[column.Id] == null)
            {
                return;
            }

            // A loader key is added only to a loader that already has a primary key column. The
            // warehouse check below is independent, so both keys may be added.
            if (pipeline.Loader.PrimaryKeyColumnId != null)
            {
                AddLoaderKey(pipeline, column);
            }

            if (pipeline.Analytics.PrimaryKeyColumnId != null)
            {
                AddWarehouseKey(pipeline, column);
            }
        }

        private static void AddLoaderKey(IPipeline pipeline, IColumn dataSupplierColumn)
        {
            pipeline.Loader.AddKey(new LocalColumnReference(dataSupplierColumn));
        }

        private static void AddWarehouseKey(IPipeline pipeline, IColumn dataSupplierColumn)
        {
            // The warehouse key uses the pipeline's final schema rather than the staging schema,
            // so the column can still be missing here.
            var columnReference = GetColumnReference(pipeline, dataSupplierColumn);

            if (columnReference != null)
            {
                pipeline.AddWarehouseKey(columnReference);
            }
        }

        private static LocalColumnReference GetColumnReference(IPipeline pipeline, IColumn dataSupplierColumn)
        {
            // Safe builds the reference only for a non-null column. Otherwise the caller sees null
            // and adds no warehouse key.
            return pipeline.Schema[dataSupplierColumn.Id].Safe(c => new LocalColumnReference(c));
        }
    }
}
