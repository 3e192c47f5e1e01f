/*
 * Restriction listing content license groups, also marked with the IInvisibleRestriction
 * interface.
 */
namespace Pelvazo.Licensing.LicenseRestrictions
{
    using GalveDor.Core;

    public class VisibleContentLicenseGroupRestriction : Restriction, IInvisibleRestriction
    {
		public string[] ContentLicenseGroups { get; set; }

        public override string Title
        {
            get { return PelvazoLicensing.Title_VisibleContentLicenseGroupRestriction; }
        }

        public override string InternalDetails
        {
            // Groups are joined with comma-space, e.g. {"A", "B"} becomes "A, B" before being
            // inserted into the format resource.
            get { return string.Format(PelvazoLicensing.Details_VisibleContentLicenseGroupRestriction, string.Join(", ", this.ContentLicenseGroups)); }
        }
    }
}
