/*
 * Contract for converting setting values to long, char, string or bool, given the name of the
 * property being read.
 */
namespace Pelvazo.DataSource.Api.Metadata
{
    public interface ISettingValueConverter
    {
        long ConvertToLong(object value, string valuePropertyName);
        char ConvertToChar(string value, string valueProperty);
        string ConvertToString(object value, string valueProperty);
        bool ConvertToBool(object value, string propertyName);
    }
}
