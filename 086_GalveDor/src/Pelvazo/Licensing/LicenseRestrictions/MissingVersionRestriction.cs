/*
 * Restriction with no data of its own; its localized details text is returned as it is, without
 * any formatting.
 */
namespace Pelvazo.Licensing.LicenseRestrictions
{
  public class MissingVersionRestriction :Restriction
  {
    public override string Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_MissingVersionRestriction; }
    }

    public override string InternalDetails
    {
      get { return GalveDor.Core.PelvazoLicensing.Details_MissingVersionRestriction; }
    }
  }
}
