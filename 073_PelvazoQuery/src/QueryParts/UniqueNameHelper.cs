using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace Pelvazo.Query.QueryParts
{
	/// <summary>
	/// Contains extension methods that aid <see cref="IQueryPartWithUniqueName.UniqueName"/> processing.
	/// </summary>
	public static class UniqueNameHelper
	{
		#region Helpers for parsing identifiers

		/// <summary>
		/// Regular identifiers start with a letter or underscore, then use word characters. An
		/// ampersand prefix is accepted only on bracketed parts.
		/// </summary>
		private const string RegularIdentifier = @"[A-Za-z_]\w*";

		private const string AnythingButCloseBracket = @"[^\]]";
		private const string EscapedCloseBracket = @"\]\]";

		// SSAS rules allow bracketed identifiers to have internal close brackets as long as they are escaped by doubling
		// see http://msdn.microsoft.com/en-us/library/aa226564(v=sql.80).aspx

		private const string OptionalPrecedingAmpersand = @"&?";

		/// <summary>
		/// Describes a Regex that matches a <i>single</i> bracketed identifier, optionally preceded by '&amp;', that can contain an escaped ']' as ']]'.
		/// </summary>
		private const string DelimitedIdentifier = OptionalPrecedingAmpersand + @"\[(" + AnythingButCloseBracket + "|" + EscapedCloseBracket + @")+\]";

		/// <summary>
		/// A Regex pattern that matches a <i>single</i> regular identifier or bracketed identifier (which can contain an escaped ']' as ']]').
		/// This pattern is designed to clearly match the same SSAS-acceptable set of characters for bracketed identifiers as <see cref="RegularIdentifier"/>,
		/// but it is important to realize that there are subtle differences -- for example '][' is invalid as a bracketed identifier in SSAS, but
		/// is acceptable by SSAS regular identifier rules.
		/// </summary>
		private const string UniqueNameIdentifier = RegularIdentifier + "|" + DelimitedIdentifier;

		/// <summary>
		/// Describes a part of a multipart SSAS object name.
		/// </summary>
		private static readonly Regex UniqueNamePartPattern = new Regex(UniqueNameIdentifier, RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline);

		#endregion

		/// <summary>
		/// Returns the last name part of a multipart name (stripping off the "[" "]" that surround it) if multipart; otherwise
		/// the input <paramref name="uniqueName"/> with the "[" and "]" removed.
		/// <para><b>NOTE:</b> if called while parsing an MDX object name such as an attribute uniquename, this may be inadequate and cause problems -- for
		/// example, June 2009 and June 2010 each have distinct unique names, but the same <see cref="TrimToName(string)"/> output ("[June]"), which is <i>not</i>
		/// a valid attribute uniquename -- not even to use the [CalendarMonths].[Month].[June] syntax, which is parsed <b>before</b> the name is produced by
		/// this method). thus, this should <b>not be used to compute unique names</b>.</para>
		/// </summary>
		public static string TrimToName(this string uniqueName)
		{
			if (uniqueName == null)
			{
				throw new ArgumentNullException("uniqueName");
			}
			// SplitUniqueName yields nothing for input with no identifier, so Last() throws then.
			// For "[Geo].&[P]]A]" the result is "P]]A", and an escaped "]]" is kept as is.
			return uniqueName.SplitUniqueName().Last().TrimStart('&').Trim('[', ']');
		}

		/// <summary>
		/// Returns the member key parts of a multipart name (stripping off the "[" "]" that surround it).
		/// </summary>
		public static IEnumerable<string> TrimmedSplitMemberKeys([NotNull] this string uniqueName)
		{
			// Only parts written as "&[...]" count as keys. For "[Geo].[City].&[Phila].&[320]"
			// this gives "Phila" and "320".
			return uniqueName.SplitUniqueName()
				.Where(part => part.StartsWith("&", StringComparison.Ordinal))
				.Select(part => part.TrimStart('&').Trim('[', ']'));
		}

		/// <summary>
		/// Reconstructs a UniqueName from the return value of <see cref="TrimToName"/>.
		/// </summary>
		public static string JoinTrimmedParts(this string uniqueName)
		{
			if (uniqueName == null)
			{
				throw new ArgumentNullException("uniqueName");
			}
			// Each part loses its brackets and ampersand before the parts are joined with periods.
			// So "[A].&[B]" becomes "A.B", which is not a valid unique name.
			return uniqueName.SplitUniqueName().Select(TrimToName).JoinUniqueNameParts();
		}

		/// <summary>
		/// Splits an SSAS unique name into multiple parts as returned from SSAS.  For example: "[Geography].[City-State on 3-Row Map].&amp;[Philadelphia, PA].&amp;[320]".
		/// </summary>
		public static IEnumerable<string> SplitUniqueName([NotNull] this string uniqueName)
		{
			if (uniqueName == null)
			{
				throw new ArgumentNullException("uniqueName");
			}
			// Text that matches no identifier pattern, such as the periods, is skipped, so parts
			// never include the delimiters. Empty brackets "[]" match no part, because the pattern
			// needs at least one character.
			return from Match m in UniqueNamePartPattern.Matches(uniqueName)
				   select m.Value;
		}

		/// <summary>
		/// Joins a sequence of SSAS unique name parts (<i>e.g.</i> as returned from <see cref="SplitUniqueName"/>
		/// and/or <see cref="TrimToName"/>) using the key part delimiting period (<c>'.'</c>).
		/// </summary>
		public static string JoinUniqueNameParts([NotNull] this IEnumerable<string> uniqueNameParts)
		{
			if (uniqueNameParts == null)
			{
				throw new ArgumentNullException("uniqueNameParts");
			}
			return uniqueNameParts.Join(".");
		}

		public static string GuessDimensionFromHierarchyUniqueName(string hierarchyUniqueName)
		{
			// The list is built once so that counting and First() do not run the regex twice. A
			// null argument throws here.
			IEnumerable<string> parts = hierarchyUniqueName.SplitUniqueName().ToList();
			// A name with a single part yields null rather than a dimension. "[Geo].[City]" gives
			// "[Geo]" with its brackets kept.
			return parts.CountExceeds(1) ? parts.First() : null;
		}
	}
}
