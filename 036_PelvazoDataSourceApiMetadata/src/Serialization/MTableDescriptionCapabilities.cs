/*
 * Two nullable flags for how table descriptions are supplied; either may be left null.
 */
namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MTableDescriptionCapabilities
  {
    public bool? SuppliedWithTableList { get; set; }
    public bool? SuppliedOnDemand { get; set; }
  }
}
