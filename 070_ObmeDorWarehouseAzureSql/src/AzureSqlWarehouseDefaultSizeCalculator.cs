using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// The maximum size a new Azure SQL warehouse database is created with (written from its callers; no
    /// implementation was in the tree). When the executor may raise the limit while loads run, the database starts
    /// where the executor's resize rule puts an empty database: 1 GB plus the provisioned buffer
    /// (ProvisionedAzureWarehouseSizeBufferGB), and grows from there. Otherwise the limit can't be raised later, so it
    /// is created at a fixed size (FixedSizeGb).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAzureSqlWarehouseDefaultSizeCalculator) })]
    internal class AzureSqlWarehouseDefaultSizeCalculator : IAzureSqlWarehouseDefaultSizeCalculator
    {
        internal const long FixedSizeGb = 250;

        private readonly ProvisionedAzureWarehouseSizeBufferGB _sizeBufferGb;

        public AzureSqlWarehouseDefaultSizeCalculator(ProvisionedAzureWarehouseSizeBufferGB sizeBufferGb)
        {
            _sizeBufferGb = sizeBufferGb;
        }

        public SizeInGigabytes DefaultSize(bool canAutoIncreaseMaxSize) =>
            new SizeInGigabytes(canAutoIncreaseMaxSize ? 1 + _sizeBufferGb : FixedSizeGb);
    }
}
