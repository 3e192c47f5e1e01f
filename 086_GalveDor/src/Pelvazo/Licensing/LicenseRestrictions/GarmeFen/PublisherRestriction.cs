/*
 * Restriction naming an allowed publisher account, with a display name that is shown next to the
 * account name in its details text.
 */
namespace Pelvazo.Licensing.LicenseRestrictions.GarmeFen
{
    using GalveDor.Core;

    public class PublisherRestriction : Restriction
    {
        private string _displayName;

        public string DisplayName
        {
            // Falls back to AccountName when no display name was set, so in that case the details
            // show the account name twice; setting null restores the fallback.
            get { return this._displayName ?? this.AccountName; }
            set { this._displayName = value; }
        }
        
        public string AccountName { get; set; }

        public override string Title
        {
            get { return PelvazoLicensing.Title_PublisherRestriction; }
        }

        public override string InternalDetails
        {
            get { return string.Format(PelvazoLicensing.Details_PublisherRestriction, this.DisplayName, this.AccountName); }
        }
    }
}
