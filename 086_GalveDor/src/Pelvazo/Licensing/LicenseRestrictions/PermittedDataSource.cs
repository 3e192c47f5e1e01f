/*
 * License restriction listing permitted data source names, which are joined with commas into its
 * localized details text.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Pelvazo.Licensing.LicenseRestrictions
{
    public class PermittedDataSource : Restriction
  {
    #region  Constructors

    public PermittedDataSource()
    {
      // The list starts empty, so the details text can be built before any source is added.
      PermittedDataSources = new Collection<String>();
    }

    #endregion

    #region Properties

    public Collection<String> PermittedDataSources { get; set; }

    #endregion

    public override string Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_PermittedDataSources; }
    }

    public override string InternalDetails
    {
      get
      {
        // Formatted with the invariant culture; a null collection makes String.Join throw.
        return String.Format(CultureInfo.InvariantCulture,
                             GalveDor.Core.PelvazoLicensing.Details_PermittedDataSources,
                             String.Join(", ", PermittedDataSources));
      }
    }
  }
}
