/*
 * Table identifier split into required schema and table names.
 */
namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MVirtualTableId
  {
    public required string Schema { get; set; }
    public required string Table { get; set; }
  }
}
