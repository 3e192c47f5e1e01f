/*
 * Lists the system columns a loader adds to its output. Table, data source query, date settings
 * and data entry loaders get the warehouse modified-time and created-time columns. Table loaders
 * also get the data supplier transform schema's columns after those two. Pipeline and warehouse
 * query loaders get none.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = [typeof(IPelvazoSystemColumnsProvider)])]
    public class PelvazoSystemColumnsProvider : IPelvazoSystemColumnsProvider
    {
        private readonly IDataSupplierTransformSchema dataSupplierTransformSchema;

        public PelvazoSystemColumnsProvider(IDataSupplierTransformSchema dataSupplierTransformSchema)
        {
            this.dataSupplierTransformSchema = dataSupplierTransformSchema;
        }

        public IEnumerable<IColumn> GetColumns(ILoader loader)
        {
            return loader.Match(dataSourceTableLoader => GetTimestampColumns().Concat(dataSupplierTransformSchema.Columns), 
                                dataSourceQueryLoader => GetTimestampColumns(), dateSettingsLoader => GetTimestampColumns(), 
                                dataEntryLoader => GetTimestampColumns(), pipelineLoader => new IColumn[] { }, warehouseQueryLoader => new IColumn[] { });
        }

        /// <summary>
        /// An iterator, so each enumeration creates new column objects, always modified-time first
        /// and then created-time.
        /// </summary>
        private static IEnumerable<IColumn> GetTimestampColumns()
        {
            yield return WarehouseIncrementalLoadSchema.CreateWarehouseModifiedTimeColumn();
            yield return WarehouseIncrementalLoadSchema.CreateWarehouseCreatedTimeColumn();
        }
    }
}
