/*
 * Two reporting kinds with explicit values zero and one; Regular is the default.
 */
namespace Pelvazo.DataSource.DynamicsAx.Api.Dto
{
  public enum ReportingType
  {
    Regular = 0,

    Years = 1
  }
}
