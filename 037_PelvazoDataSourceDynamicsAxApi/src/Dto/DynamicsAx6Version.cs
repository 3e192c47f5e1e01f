/*
 * Lists version six release levels, with Unknown as the default zero value.
 */
namespace Pelvazo.DataSource.DynamicsAx.Api.Dto
{
  public enum DynamicsAx6Version
  {
    Unknown,
    RTM,
    R2,
    R3
  }
}
