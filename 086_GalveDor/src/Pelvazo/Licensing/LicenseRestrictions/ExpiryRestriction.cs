/*
 * License restriction holding an expiry date, which its details text shows as a long date string
 * in the current culture.
 */
#region

using System;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  
  public class ExpiryRestriction
    : Restriction
  {
    #region Properties

    public DateTime ExpiryDate { get; set; }

    #endregion

    #region Overrides

    public override String Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_ExpiryRestriction; }
    }

    public override String InternalDetails
    {
      get { return String.Format(GalveDor.Core.PelvazoLicensing.Details_ExpiryRestriction, ExpiryDate.ToLongDateString()); }
    }

    #endregion
  }
}
