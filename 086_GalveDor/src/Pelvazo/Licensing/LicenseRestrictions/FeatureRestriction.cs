/*
 * License restriction listing permitted feature names, which its details text joins with commas.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Globalization;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  
  public class FeatureRestriction
    : Restriction
  {
    #region  Constructors

    public FeatureRestriction()
    {
      // The list starts empty, so InternalDetails can join it before any feature is added.
      PermittedFeatures = new Collection<String>();
    }

    #endregion

    #region Properties

    public Collection<String> PermittedFeatures { get; set; }

    #endregion

    public override string Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_FeatureRestriction; }
    }

    public override string InternalDetails
    {
      get
      {
        // If PermittedFeatures has been set to null, String.Join throws here.
        return String.Format(CultureInfo.InvariantCulture,
                             GalveDor.Core.PelvazoLicensing.Details_FeatureRestriction,
												 String.Join(", ", PermittedFeatures));
      }
    }
  }
}
