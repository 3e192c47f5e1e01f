/*
 * Extends the base data type view model with the time zone id taken from the DateTime data type at
 * construction.
 */
using Pelvazo.Attributes;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.UI.Models.Shared
{
    [UsedInTypeScript]
    public class DateTimeDataTypeViewModel : DataTypeViewModel
    {
        public DateTimeDataTypeViewModel(DateTimeDataType dataType) : base(dataType)
        {
            TimeZone = dataType.TimeZoneId;
        }

        public string TimeZone { get; }
    }
}
