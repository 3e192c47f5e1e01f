/*
 * Restriction carrying an allowed warehouse size as a long, formatted into its details text by the
 * resource's format string.
 */
namespace Pelvazo.Licensing.LicenseRestrictions
{
    using GalveDor.Core;

    public class WarehouseSizeRestriction : Restriction
    {
		public long AllowedSize { get; set; }
		
        public override string Title
        {
            get { return PelvazoLicensing.Title_WarehouseSizeRestriction; }
        }

        public override string InternalDetails
        {
            get { return string.Format(PelvazoLicensing.Details_WarehouseSizeRestriction, this.AllowedSize); }
        }
    }
}
