/*
 * Produces the details text for a viewer-count limit, showing the current number of viewers
 * against the licensed number.
 */
using Pelvazo.Attributes;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Licensing;
using Pelvazo.Licensing.LicenseRestrictions.GarmeFen;
using Pelvazo.Text;

namespace GarmeFen.Licensing.Restrictions
{
    [ImplementationFor(typeof(ViewerCountRestriction))]
    public class ViewerCountRestrictionRenderer : RestrictionRenderer<ViewerCountRestriction>
    {
        public override string Details(ViewerCountRestriction restriction, IAccessPoint accessPoint)
        {
            // An unlimited limit returns the restriction's internal details instead of a count,
            // and the access point is not consulted.
            if (restriction.ViewerCount.IsUnlimited())
            {
                return restriction.InternalDetails;
            }

            var currentCount = accessPoint.ViewerCount;

            return PelvazoLicensingText.Details_ViewerCountRestrictionInUse.FormatWith(currentCount, restriction.ViewerCount);
        }
    }
}
