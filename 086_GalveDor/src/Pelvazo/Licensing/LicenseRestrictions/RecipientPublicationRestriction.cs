/*
 * Restriction carrying a recipient total. It stays listed among Restriction's XML-included types,
 * so stored licenses that contain it can still be read back.
 */
#region

using System;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  
  [Obsolete("Required to remain for old license deserialization")]
  public class RecipientPublicationRestriction : Restriction
  {
    #region Properties

    public int Total { get; set; }

    #endregion

    #region Overrides

    public override String Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_RecipientLicenseRestriction; }
    }

    public override String InternalDetails
    {
      // Total is formatted into the localized text with the current culture.
      get { return String.Format(GalveDor.Core.PelvazoLicensing.Details_RecipientLicenses, Total); }
    }

    #endregion
  }
}
