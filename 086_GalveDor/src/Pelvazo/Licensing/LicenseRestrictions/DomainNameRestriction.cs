/*
 * License restriction holding a domain name pattern and reporting it through localized title and
 * details text; nothing here applies the pattern.
 */
#region

using System;
using System.Security.Permissions;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  /// <summary>
  /// Any class that derives from this one must satisfy a strong-name identity permission demand.
  /// </summary>
  [StrongNameIdentityPermission(SecurityAction.InheritanceDemand)]
  public class DomainNameRestriction
    : Restriction
  {
    #region Fields

    private string _domainNameRegex;

    #endregion

    #region Properties

    public string DomainNameRegex { get { return _domainNameRegex; } set { _domainNameRegex = value; } }

    #endregion

    #region Overrides

    public override String Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_DomainNameRestriction; }
    }

    public override String InternalDetails
    {
      get
      {
        return String.Format(GalveDor.Core.PelvazoLicensing.Details_DomainNameRestriction,
                             DomainNameRegex);
      }
    }

    #endregion
  }
}
