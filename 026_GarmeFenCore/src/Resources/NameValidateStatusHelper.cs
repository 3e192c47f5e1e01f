/*
 * Turns name validation statuses into user messages. It also exposes, formatted for display, the
 * characters and names that resource names must avoid.
 */
using System.Linq;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources
{
	public static class NameValidateStatusHelper
	{
		/// <summary>
		/// Backslash is the only forbidden character in this list.
		/// </summary>
		public static char[] InvalidResourceNameCharacters { get; } = { '\\' };
		public static string[] ReservedNames { get; } = { ".", ".." };

		public static string ToMessage(this NameValidateStatus status)
		{
			switch(status)
			{
				case NameValidateStatus.Empty:
					return CoreResourceText.Message_NameRequired;
				case NameValidateStatus.Invalid:
					return ResourceNameDoesNotMatchConditionsMessage;
				case NameValidateStatus.ConflictingWithNonFolderResource:
					return CoreResourceText.Message_DuplicateName;
				case NameValidateStatus.ConflictingWithFolder:
					return CoreResourceText.Message_ConflictNameWithFolder;
				// Any status not listed above yields an empty string rather than a message.
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Built again on every read as three lines: the general rule, the forbidden characters and
		/// the reserved names.
		/// </summary>
		private static string ResourceNameDoesNotMatchConditionsMessage => new System.Text.StringBuilder()
				.Append(CoreResourceText.Message_ResourceNameDoesNotMatchConditions).AppendLine()
				.AppendFormat(CoreResourceText.Message_CannotContainCharacters, InvalidCharactersForDisplay).AppendLine()
				.AppendFormat(CoreResourceText.Message_CannotBeReservedNames, ReservedNamesForDisplay)
				.ToString();


		/// <summary>
		/// Wraps each character in single quotes and joins them with spaces. The current list gives
		/// '\'.
		/// </summary>
		public static string InvalidCharactersForDisplay
			=> InvalidResourceNameCharacters.Select(c => "'" + c + "'").Join(" ");

		/// <summary>
		/// Wraps each name in double quotes and joins them with spaces, giving "." "..".
		/// </summary>
		public static string ReservedNamesForDisplay
			=> ReservedNames.Select(n => "\"" + n + "\"").Join(" ");
	}
}
