/*
 * License restriction carrying a numeric limit, shown to users by formatting Limit into a
 * localized details string under a localized title.
 */
#region

using System;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  
  public class DataSourcesCountRestriction
    : Restriction
  {
    #region Properties

    public int Limit { get; set; }

    #endregion

    #region Overrides

    public override String Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_DataSourcesCountRestriction; }
    }

    public override String InternalDetails
    {
      get
      {
        // Formatted with the current culture.
        return String.Format(GalveDor.Core.PelvazoLicensing.Details_DataSourcesCountRestriction,
                             Limit);
      }
    }

    #endregion
  }
}
