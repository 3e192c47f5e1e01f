/*
 * License restriction listing MAC addresses. It is built either empty or from one comma-separated
 * string, and it reports the addresses as a comma-joined list.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Permissions;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  [StrongNameIdentityPermission(SecurityAction.InheritanceDemand)]
  public class MacAddressRestriction
    : Restriction
  {
    public Collection<String> MacAddressList { get; set; } = new Collection<string>();

    public MacAddressRestriction()
    {
    }

    public MacAddressRestriction(String macAddressList) : this()
    {
      // Split keeps any spaces around the commas, so "a, b" yields "a" and " b"; a null argument
      // throws.
      MacAddressList = new Collection<String>(macAddressList.Split(','));
    }

    public override String InternalDetails
    {
      get
      {
        return String.Format(GalveDor.Core.PelvazoLicensing.Details_MacAddressRestriction, String.Join(", ", MacAddressList.ToArray()));
      }
    }

    public override String Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_MacAddressRestriction; }
    }
  }
}
