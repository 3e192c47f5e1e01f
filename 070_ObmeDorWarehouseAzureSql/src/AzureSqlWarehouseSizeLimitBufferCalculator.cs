using Autofac.AttributeExtensions;
using GarmeFen.Core;

namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// The licensed storage limit with its buffer (written from its caller; no implementation was in the tree). No
    /// file names a buffer allowed beyond the licence, so none is added: growth stops when the projected total
    /// reaches the licensed size itself.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAzureSqlWarehouseSizeLimitBufferCalculator) })]
    public class AzureSqlWarehouseSizeLimitBufferCalculator : IAzureSqlWarehouseSizeLimitBufferCalculator
    {
        public SizeInGigabytes LicensedDataLimitBuffer(SizeInGigabytes licensedDataLimit) =>
            new SizeInGigabytes(licensedDataLimit.Value);
    }
}
