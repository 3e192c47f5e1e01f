namespace Pelvazo.DataSource.DynamicsAx.Api.Dto
{
  /// <summary>
  /// Values are explicit, so existing members keep their numbers if members are reordered or added.
  /// </summary>
  public enum OrganizationType
  {
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// Legal entity
    /// </summary>
    LegalEntity = 1,

    /// <summary>
    /// Department
    /// </summary>
    Department = 2,

    /// <summary>
    /// Cost center
    /// </summary>
    CostCenter = 3,

    /// <summary>
    /// Business unit
    /// </summary>
    BusinessUnit = 4,

    /// <summary>
    /// Value stream
    /// </summary>
    ValueStream = 5,

    /// <summary>
    /// Retail channel
    /// </summary>
    RetailChannel = 6
  }
}
