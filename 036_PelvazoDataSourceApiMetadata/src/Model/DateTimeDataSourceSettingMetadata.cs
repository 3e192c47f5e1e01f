/*
 * Date-time setting metadata that stores its default as three integers (year offset, month and
 * day) rather than as a date value. None of them is range-checked, so a month of 13 is kept as
 * given.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
  public class DateTimeDataSourceSettingMetadata : DataSourceSettingMetadata, IDateTimeDataSourceSettingMetadata
  {
    public DateTimeDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting, int defaultYearOffset, int defaultMonth, int defaultDay) : base(setting)
    {
      DefaultYearOffset = defaultYearOffset;
      DefaultMonth = defaultMonth;
      DefaultDay = defaultDay;
    }

    public int DefaultYearOffset { get; }

    public int DefaultMonth { get; }

    public int DefaultDay { get; }

    public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
      => metadataVisitor.Visit(this);
  }
}
