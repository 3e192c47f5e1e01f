/*
 * Describes the DateTime data type definition as fixed-length with a time zone; each property
 * returns a constant.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public class DateTimeDataTypeDefinitionViewModel : IDataTypeDefinitionViewModel
    {
        public DataType Type => DataType.DateTime;
        public bool HasTimeZone => true;
        public bool IsVariableLength => false;
    }
}
