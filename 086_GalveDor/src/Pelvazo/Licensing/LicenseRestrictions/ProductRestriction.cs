/*
 * License restriction naming a single product, shown through localized title and details text.
 */
#region

using System;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  
  public class ProductRestriction
    : Restriction
  {
    #region Fields

    private string _productName;

    #endregion

    #region Properties

    public string ProductName
    {
      get { return _productName; }
      set
      {
        // Null or empty names are rejected here, including during XML deserialization, which
        // assigns through this setter.
        if (String.IsNullOrEmpty(value))
          throw new ArgumentNullException("ProductName");
        _productName = value;
      }
    }

    #endregion

    #region Overrides

    public override String Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_ProductRestriction; }
    }

    public override String InternalDetails
    {
      // Until ProductName has been set, the format argument is null.
      get { return String.Format(GalveDor.Core.PelvazoLicensing.Details_ProductRestriction, ProductName); }
    }

    #endregion
  }
}
