/*
 * Validates and repairs names for Analysis Services objects. A name is rejected when it is empty,
 * holds a listed punctuation character, or equals a reserved cube identifier (case-insensitive).
 * It is also rejected when it is KEY or LCID followed only by digits, or longer than MaxLength.
 * MakeNameValid replaces the bad characters with underscores, appends an underscore to reserved
 * names and truncates to MaxLength. The base limit is 100 characters, the model checker keeps it,
 * and the role checker subtracts room for the longer permission suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Text;

namespace ObmeDor.AnalyticEngine.AnalysisServices.NameCheckers
{
    public static class AnalysisServicesNameCheckers
    {
        internal static readonly AnalysisServicesNameChecker Model = new AnalysisServicesModelNameChecker();
        internal static readonly AnalysisServicesNameChecker Role = new AnalysisServicesRoleNameChecker();
        public static readonly AnalysisServicesNameChecker Default = new AnalysisServicesNameChecker();
    }

    class AnalysisServicesRoleNameChecker : AnalysisServicesNameChecker
    {
        /// <summary>
        /// The two suffixes are 27 and 23 characters long, so this yields 27 and role names may
        /// have at most 73 characters.
        /// </summary>
        static int LargestSuffixLength => Math.Max(" PELVAZO DatabasePermission".Length, " PELVAZO CubePermission".Length);

        protected override int MaxLength => MaxNameLength - LargestSuffixLength;
    }

    class AnalysisServicesModelNameChecker : AnalysisServicesNameChecker
    {
        protected override int MaxLength => MaxNameLength;
    }

    public class AnalysisServicesNameChecker : CachingNameChecker
    {
        internal static readonly int MaxNameLength = 100;
        const string InvalidChars = ".,;'`:/\\*|?\"&%$!+=()[]{}<>";
        static readonly char[] InvalidCharsArray = InvalidChars.ToCharArray();

        // see http://msdn.microsoft.com/en-GB/library/dd206906.aspx
        static readonly HashSet<string> InvalidCubeIds = new HashSet<string>(new[] {
            ".",
            "(ALL)",
            "ACTION_TYPE",
            "AUX",
            "CALCULATION_PASS_DEPTH",
            "CALCULATION_PASS_NUMBER",
            "CATALOG_NAME",
            "CHILDREN_CARDINALITY",
            "CONDITION",
            "CUBE_NAME",
            "CUSTOM_ROLLUP",
            "CUSTOM_ROLLUP_PROPERTIES",
            "DESCRIPTION",
            "DIMENSION_UNIQUE_NAME",
            "DISABLED",
            "HIERARCHY_UNIQUE_NAME",
            "ID",
            "IS_DATAMEMBER",
            "KEY",
            "LCID",
            "LEVEL_NUMBER",
            "LEVEL_UNIQUE_NAME",
            "MEMBER_CAPTION",
            "MEMBER_GUID",
            "MEMBER_NAME",
            "MEMBER_ORDINAL",
            "MEMBER_TYPE",
            "MEMBER_UNIQUE_NAME",
            "MEMBER_VALUE",
            "NAME",
            "PARENT_COUNT",
            "PARENT_LEVEL",
            "PARENT_UNIQUE_NAME",
            "SCHEMA_NAME",
            "SKIPPED_LEVELS",
            "UNARY_OPERATOR",
            "UNIQUE_NAME",
        }, StringComparer.OrdinalIgnoreCase);

        static readonly string[] InvalidCubePrefixIds = {
            "KEY",
            "LCID"
        };
        const string SuffixChar = "_";

        protected virtual int MaxLength => MaxNameLength;

        protected override bool ValidateName(string name)
        {
            return !name.IsNullOrEmpty() && !HasInvalidCharacters(name) && !IsReservedCubeId(name) && !IsTooLong(name);
        }

        static bool HasInvalidCharacters(string name)
        {
            // '_' is not in this set, so underscores written by MakeNameValid never fail this
            // check. The reserved entries "." and "(ALL)" are already rejected here.
            return InvalidChars.Any(ch => name.IndexOf(ch) > -1);
        }

        bool IsTooLong(string name)
        {
            return name.Length > MaxLength;
        }

        static bool IsReservedCubeId(string name)
        {
            return InvalidCubeIds.Contains(name) || IsInvalidPrefixFollowedByNumber(name);
        }

        static bool IsInvalidPrefixFollowedByNumber(string name)
        {
            // Everything after the prefix must be digits. "Key12" and "LCID7" are reserved, while
            // "KEYS" and "Key1a" are not; "KEY" and "LCID" on their own are caught by the reserved
            // set.
            return InvalidCubePrefixIds.Any(prefix => name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && System.Text.RegularExpressions.Regex.IsMatch(name.Substring(prefix.Length), "^\\d+$", System.Text.RegularExpressions.RegexOptions.Compiled));
        }

        protected override string MakeNameValid(string name)
        {
            if (name.IsNullOrEmpty())
            {
                // nullIsInvalidChecker should have stepped in before we came here
                return SuffixChar;
            }
            // Characters are replaced before the reserved check, so "." becomes "_" and "(ALL)"
            // becomes "_ALL_", neither of which is reserved.
            var replacedCharacters = name.Replace(InvalidCharsArray, '_');
            var wordsReplaced = ReplaceReservedWords(replacedCharacters);
            // Truncation comes last so the character replacements and any suffix all count against
            // MaxLength.
            return wordsReplaced.Truncate(MaxLength);
        }

        string ReplaceReservedWords(string name)
        {
            if (IsReservedCubeId(name))
            {
                // For example "NAME" or "Key12" gains the underscore suffix, after which it no
                // longer matches the reserved set or the prefix-and-digits pattern.
                name = name.AppendSuffix(SuffixChar, MaxLength);
            }

            return name;
        }
    }
}
