/*
 * Restriction holding a source pattern string. Its details text inserts SourceRegex into a format
 * resource, and a null pattern formats as empty.
 */
namespace Pelvazo.Licensing.LicenseRestrictions.CustomizationWizardForCrm
{
    using GalveDor.Core;

    public class ImportSourceRestriction : Restriction
    {
        public string SourceRegex { get; set; }

        public override string Title
        {
            get { return PelvazoLicensing.Title_SourceRestriction; }
        }

        public override string InternalDetails
        {
            get { return string.Format(PelvazoLicensing.Details_SourceRestriction, this.SourceRegex); }
        }
    }
}
