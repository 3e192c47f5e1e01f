/*
 * License restriction that carries a companies limit; its title comes from a resource string, and
 * its details format a resource template with CompaniesLimit.
 */
using Pelvazo.Licensing.LicenseRestrictions;

namespace GalveDor.Core.Licensing.LicenseRestrictions
{
    public class DataSourceCompaniesLimitRestriction : Restriction
    {
        public override string Title => PelvazoLicensing.Title_DataSourceCompaniesLimitRestriction;

        public override string InternalDetails => string.Format(PelvazoLicensing.Details_DataSourceCompaniesLimitRestriction, CompaniesLimit);

        public int CompaniesLimit { get; set; }
    }
}
