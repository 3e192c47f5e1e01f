/*
 * License restriction holding two server name patterns, one for regular servers and one for
 * sandbox servers.
 */
#region

using System;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  
  public class ServerNameRestriction : Restriction
  {
    public String ServerNamesRegex { get; set; }
    public String SandboxServerNamesRegex { get; set; }

    public override String Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_ServerNameRestriction; }
    }

    public override string InternalDetails
    {
      get
      {
        // The regular pattern fills argument 0 of the details format and the sandbox pattern fills
        // argument 1.
        return string.Format(GalveDor.Core.PelvazoLicensing.Details_ServerNameRestrictedTo,
                             ServerNamesRegex,
                             SandboxServerNamesRegex);
      }
    }
  }
}
