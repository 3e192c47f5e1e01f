/*
 * Gives auto-increase support a distinct type for a bool value.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Warehouse.AzureSql
{
  public class SupportsAutoIncreaseMaxSize : TypedBool
  {
    public SupportsAutoIncreaseMaxSize(bool value) : base(value)
    {
    }
  }
}
