/*
 * License restriction naming a major and minor version, shown as one dotted version string in its
 * details text.
 */
#region Using Declarations

using System;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  
  public class VersionRestriction : Restriction
  {
    #region Overrides

    public Int32 MajorVersion { get; set; }
    public Int32 MinorVersion { get; set; }

    #endregion

    #region Overrides

    public override String Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_VersionRestriction; }
    }

    public override String InternalDetails
    {
      get
      {
        // A major version of 3 and a minor version of 1 become "3.1" before going into the
        // localized format.
        return string.Format(GalveDor.Core.PelvazoLicensing.Details_VersionRestriction,
                             string.Format("{0}.{1}", MajorVersion, MinorVersion));
      }
    }

    #endregion
  }
}
