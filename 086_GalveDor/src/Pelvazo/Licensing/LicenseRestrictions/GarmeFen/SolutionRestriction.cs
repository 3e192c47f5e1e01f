/*
 * Restriction naming a solution package, which can instead allow all solutions or carry a trial
 * expiry date.
 */
namespace Pelvazo.Licensing.LicenseRestrictions.GarmeFen
{
    using System;

    using GalveDor.Core;

    public class SolutionRestriction : Restriction
    {
        public bool AllowAll { get; set; }

        public string DisplayName { get; set; }

        public string SolutionPackageName { get; set; }
        
        public DateTime? ExpiryDate { get; set; }

        public override string Title
        {
            get { return PelvazoLicensing.Title_SolutionRestriction; }
        }

        public override string InternalDetails
        {
            get
            {
                // AllowAll takes precedence over everything else. Otherwise a set ExpiryDate picks
                // the trial text, with the date in the current culture's long date format, and
                // without one the plain package text is used.
                return
                    this.AllowAll
                        ? PelvazoLicensing.Details_AllowAllSolutionRestriction
                        : this.ExpiryDate.HasValue
                            ? string.Format(PelvazoLicensing.Details_TrialSolutionRestriction, this.SolutionPackageName, this.ExpiryDate.Value.ToLongDateString())
                            : string.Format(PelvazoLicensing.Details_SolutionRestriction, this.SolutionPackageName);
            }
        }
    }
}
