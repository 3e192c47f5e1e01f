/*
 * A diagnostic entry made of a key, a label key and a tooltip, all required.
 */
namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MDiagnostic
  {
    public required string Key { get; set; }
    public required string LabelKey { get; set; }
    public required string Tooltip { get; set; }
  }
}
