/*
 * Renders the detail text for a warehouse size restriction by filling the licensing text template
 * with the allowed size and the storage consumed so far.
 */
using Pelvazo.Attributes;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using Pelvazo.Licensing.LicenseRestrictions;
using ObmeDor.Core.Warehouse;
using Pelvazo.Text;
using PelvazoText = GarmeFen.Licensing.PelvazoLicensingText;

namespace ObmeDor.UI.DataLimits
{
    [ImplementationFor(typeof(WarehouseSizeRestriction))]
    public class WarehouseSizeRestrictionRenderer : RestrictionRenderer<WarehouseSizeRestriction>
    {
        private readonly IWarehouseStorageLimitEnforcer _warehouseStorageLimitEnforcer;

        public WarehouseSizeRestrictionRenderer(IWarehouseStorageLimitEnforcer warehouseStorageLimitEnforcer)
        {
            _warehouseStorageLimitEnforcer = warehouseStorageLimitEnforcer;
        }
        public override string Details(WarehouseSizeRestriction restriction, IAccessPoint accessPoint)
        {
            // The cast to long applies to TotalConsumedKb before the division by 1024, and integer
            // division truncates. For example, 2560 KB becomes 2, and anything under 1024 KB shows
            // as 0.
            return PelvazoText.Details_WarehouseSizeRestriction.FormatWith(restriction.AllowedSize,
                (long)_warehouseStorageLimitEnforcer.TotalConsumedKb / 1024L);
        }
    }
}
