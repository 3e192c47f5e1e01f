/*
 * Creates warehouse schema builders according to runtime switches and processing options. Both
 * preview kinds get a builder without keys, stored as column store unless the switch forcing
 * table-store previews is on. Staging gets a keyed builder whose clustered-index and
 * columnar-storage settings come from a switch and the processing options.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational;

[SingleInstance(As = new[] { typeof(IWarehouseSchemaBuilderFactory) })]
internal class WarehouseSchemaBuilderFactory : IWarehouseSchemaBuilderFactory
{
    // Staging and warehouse previews currently build identical schemas, differing only by which
    // method the caller uses.
    public IWarehouseSchemaBuilder CreateForStagingPreview() => new NoKeysWarehouseSchemaBuilder(isColumnStore: !ModellerCoreSwitch.ForceTableStorePreviews.Enabled);

    public IWarehouseSchemaBuilder CreateForWarehousePreview()
        => new NoKeysWarehouseSchemaBuilder(isColumnStore: !ModellerCoreSwitch.ForceTableStorePreviews.Enabled);

    // The keys are copied into a list once here, so a lazily evaluated sequence is enumerated only
    // when the builder is created; clustered indexes are allowed unless the non-clustered staging
    // index switch is on.
    public IWarehouseSchemaBuilder CreateForStaging(IEnumerable<ColumnId> keys, ModelProcessOptions modelProcessOptions)
        => new WarehouseSchemaBuilder(keys.ToList(),
            allowClusteredIndexes: !ModellerCoreSwitch.NonClusteredStagingIndex.Enabled,
            columnarStoreTables: modelProcessOptions.ColumnarStoreTablesEnabled());
}
