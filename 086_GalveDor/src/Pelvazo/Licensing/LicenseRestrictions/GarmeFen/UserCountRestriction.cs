/*
 * Restriction with a user-count limit and an optional list of excluded email addresses.
 */
namespace Pelvazo.Licensing.LicenseRestrictions.GarmeFen
{
    using GalveDor.Core;

    public class UserCountRestriction : Restriction
	{
        public int UserCount { get; set; }
        
        public string[] ExcludedEmails { get; set; }

        public override string Title
		{
			get { return PelvazoLicensing.Title_UserCountRestriction; }
		}

		public override string InternalDetails
		{
			get
			{
				// With a null array, ?. gives null and null > 0 is false, so both null and empty
				// arrays pick the text without the email list.
				return this.ExcludedEmails?.Length > 0
							? string.Format(PelvazoLicensing.Details_UserCountWithExcludedEmailsRestriction, this.UserCount, string.Join(", ", this.ExcludedEmails))
							: string.Format(PelvazoLicensing.Details_UserCountRestriction, this.UserCount);
			}
		}
    }
}
