/*
 * Restriction holding an organization-name pattern. Its details text is a fixed resource string
 * that does not include the pattern.
 */
namespace Pelvazo.Licensing.LicenseRestrictions.CustomizationWizardForCrm
{
    using System.Xml.Serialization;

    using GalveDor.Core;

    /// <summary>
    /// Sets the XML type name, so serialized data uses CrmOrganizationNameRestriction instead of
    /// the class name; changing it changes the name that serialized restrictions carry.
    /// </summary>
    [XmlType("CrmOrganizationNameRestriction")]
    public class OrganizationNameRestriction : Restriction
    {
        public string OrganizationNameRegex { get; set; }

        public override string Title
        {
            get { return PelvazoLicensing.Title_OrganizationNameRestriction; }
        }

        public override string InternalDetails
        {
            get { return PelvazoLicensing.Details_OrganizationNameRestriction; }
        }
    }
}
