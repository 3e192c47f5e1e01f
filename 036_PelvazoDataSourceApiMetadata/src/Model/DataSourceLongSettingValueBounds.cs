/*
 * Pair of optional limits for a long-valued setting. Either may be null, and the constructor
 * neither checks nor orders them.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
  public class DataSourceLongSettingValueBounds
  {
    public DataSourceLongSettingValueBounds(long? minimumValue, long? maximumValue)
    {
      MinimumValue = minimumValue;
      MaximumValue = maximumValue;
    }

    public long? MinimumValue { get; }
    public long? MaximumValue { get; }
  }
}
