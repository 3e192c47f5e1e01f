/*
 * Describes a system parameter: an optional name, a required data type and description, a list
 * flag and an optional data type length.
 */
using System.Runtime.CompilerServices;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MSystemParameter
  {
    public string? Name { get; set; }
    public required MSystemParameterDataType DataType { get; set; }
    public bool IsList { get; set; }
    public int? DataTypeLength { get; set; }
    public required string Description { get; set; }
  }
}
