/*
 * Formats a value as display text according to its data type.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Controllers.Helper
{
	public interface IDisplayValueFormatter {
		string FormatValue(DataType dataType, object value);
	}
}
