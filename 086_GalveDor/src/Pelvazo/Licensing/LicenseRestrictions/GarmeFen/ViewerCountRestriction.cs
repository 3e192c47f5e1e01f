/*
 * Restriction with a viewer-count limit that is formatted into its details text.
 */
namespace Pelvazo.Licensing.LicenseRestrictions.GarmeFen
{
    using GalveDor.Core;

    public class ViewerCountRestriction : Restriction
	{
        public int ViewerCount { get; set; }

        public override string Title
		{
			get { return PelvazoLicensing.Title_ViewerCountRestriction; }
		}

		public override string InternalDetails
		{
			get { return string.Format(PelvazoLicensing.Details_ViewerCountRestriction, this.ViewerCount); }
        }
    }
}
