/*
 * Finds Today tokens with a quoted format, such as Today('fmt'), optionally wrapped in square
 * brackets. Parameterize rewrites each one into a bracketed form, and Populate replaces each one
 * with the current date as a double-quoted string. The date comes from the injected date provider,
 * using the model annotation's time zone. The special key-format token selects a format that
 * depends on the storage engine.
 */
using System;
using System.Text.RegularExpressions;
using Pelvazo.Olap.Amo;
using Pelvazo.Collections;
using NodaTime;
using Pelvazo.Time;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Time.Formatting;

namespace Pelvazo.Olap.Query
{
    public class MdxDateTimeParameterPopulator
    {
        private const string FormatParameterRegex = @"\('(.*?)'\)";
        /// <summary>
        /// Group 1 is the token with its format argument, excluding any brackets. Group 2 is the
        /// text between the quotes, matched lazily so that it stops at the first "')". Matching
        /// ignores case.
        /// </summary>
        private static readonly Regex TodayRegex = new Regex(WrapInOptionalSquareBrackets(Regex.Escape(TemplateTokens.Today) + FormatParameterRegex), RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
        private ICurrentQueryDateProvider _currentDateProvider;
        private IDateDimensionKeyFormatProvider _dateDimensionKeyFormatProvider;
        private IAmoDataManager _amoDataManager;
        private StorageEngine _storageEngine;

        public MdxDateTimeParameterPopulator(ICurrentQueryDateProvider currentDateProvider, IDateDimensionKeyFormatProvider dateDimensionKeyFormatProvider, IAmoDataManager amoDataManager, StorageEngine storageEngine)
        {
            _currentDateProvider = currentDateProvider;
            _dateDimensionKeyFormatProvider = dateDimensionKeyFormatProvider;
            _amoDataManager = amoDataManager;
            _storageEngine = storageEngine;
        }

        public static string Parameterize(string expression)
        {
            return WrapInSquareBracketsToMakeCompilable(expression, TodayRegex);
        }

        private static string WrapInOptionalSquareBrackets(string escapedRegexString)
        {
            return string.Format(@"\[?({0})\]?", escapedRegexString);
        }

        private static string WrapInSquareBracketsToMakeCompilable(string expression, Regex regex)
        {
            // The optional brackets are part of the match, so "Today('x')" and "[Today('x')]" both
            // become "[Today('x')]" with exactly one pair.
            return regex.Replace(expression, match => string.Format("[{0}]", match.Groups[1].Value));
        }

        public string Populate(string expression)
        {
            return TodayRegex.Replace(expression, ReplaceFormatString);
        }

        /// <summary>
        /// Protected virtual so a subclass can change the replacement. For Today('yyyy') the result
        /// is the current year in double quotes; the date provider and the annotation info are
        /// queried again for every match.
        /// </summary>
        protected virtual string ReplaceFormatString(Match match)
        {
            string format = match.Groups[2].Value == TemplateTokens.DateDimensionKeyFormat ? DateDimensionKeyFormat : match.Groups[2].Value;
            return "\"" + CurrentDate().FormatWithSafeInvariant(format) + "\"";
        }

        private string DateDimensionKeyFormat
        {
            get
            {
                // The Tabular engine gets the fixed tabular format, and every other engine gets
                // the legacy format, which the cube may configure.
                return _storageEngine == StorageEngine.Tabular ? _dateDimensionKeyFormatProvider.TabularDateFormat : _dateDimensionKeyFormatProvider.LegacyDateFormat;
            }
        }

        private DateTime CurrentDate()
        {
            return _currentDateProvider.CurrentDate(GetTimeZone());
        }

        private DateTimeZone GetTimeZone()
        {
            // The model annotation's time zone is used, with the system default zone given to Or
            // as the alternative.
            return _amoDataManager.FetchModelAnnotationInfo().TimeZone.Or(DateTimeZoneProviders.Bcl.GetSystemDefault());
        }
    }
}
