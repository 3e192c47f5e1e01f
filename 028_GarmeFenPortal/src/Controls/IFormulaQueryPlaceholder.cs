/*
 * Reports the FieldType of a formula query placeholder.
 */
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
  public interface IFormulaQueryPlaceholder
  {
    FieldType FieldType { get; }
  }
}
