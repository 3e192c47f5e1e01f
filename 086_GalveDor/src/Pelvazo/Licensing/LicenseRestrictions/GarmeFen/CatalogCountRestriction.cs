/*
 * Restriction carrying a catalog count limit that is formatted into its details text. The
 * parameterless constructor leaves NumberAllowed at 0, for serializers that create the object
 * before setting its properties.
 */
namespace Pelvazo.Licensing.LicenseRestrictions.GarmeFen
{
    using GalveDor.Core;

    public class CatalogCountRestriction : Restriction
    {
        public int NumberAllowed { get; set; }

        public override string Title
        {
            get { return PelvazoLicensing.Title_CatalogCountRestriction; }
        }

        public override string InternalDetails
        {
            get { return string.Format(PelvazoLicensing.Details_CatalogCountRestriction, NumberAllowed); }
        }

        public CatalogCountRestriction() { }

        public CatalogCountRestriction(int numberAllowed)
        {
            this.NumberAllowed = numberAllowed;
        }
    }
}
