using Irony.Parsing;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class SqlErrorLocationFormatter
{
	/// <summary>
	/// Source locations are zero-based, while the message shows one-based positions, so line 0,
	/// column 4 is shown as line 1, column 5.
	/// </summary>
	public static string Format(SourceLocation location, string message) =>
		ValidationCodeText.Sql_Error_Location.FormatWith(location.Line + 1, location.Column + 1, message);
}
