/*
 * Writes a result in a fixed text layout and reads one back into a DeserializedResourceResult.
 * Serialize emits Path, ResourceName, the culture and date overrides, and the AsciiWithCaptions
 * block between its label and an EndOf marker. Deserialize recovers Path and ResourceName with a
 * single-line regex and AsciiWithCaptions from the text between markers. It assigns each value by
 * reflection to the property of the same name. The culture and date lines are written but never
 * read back.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace GarmeFen.Portal.CellSetRegressionTesting.Results
{
    public static class SolutionRegressionTestResourceResultSerializer
    {
        public static string Serialize(IRegressionTestResourceResult result, CultureInfo currentCulture, DateTime currentDate)
        {
            return $@"Path: {result.Path}
ResourceName: {result.ResourceName}
CurrentCultureOverride: {currentCulture}
CurrentDateOverride: {currentDate}
*****************
AsciiWithCaptions:
{result.AsciiWithCaptions}
EndOfAsciiWithCaptions
*****************
";
        }

        public static IRegressionTestResourceResult Deserialize(string input)
        {
            // Every output starts empty, so parts absent from the text still compare as empty
            // strings.
            var result = new DeserializedResourceResult {
                Html = string.Empty,
                AsciiWithCaptions = string.Empty,
                AsciiWithUniqueNames = string.Empty,
                Css = string.Empty,
                Mdx = string.Empty
            };
          
            DeserializeSingleLineParts(input, result);
            DeserializeMultiLineParts(input, result);

            return result;
        }

        /// <summary>
        /// Each entry is both the label in the text and the property name passed to SetProperty, so
        /// renaming a property means changing both.
        /// </summary>
        private static readonly string[] SingleLineParts = new []
        {
            "Path",
            "ResourceName"
        };
        
        private static readonly string[] MultiLineParts = new[]
        {
            "AsciiWithCaptions"
        };

        private static void DeserializeSingleLineParts(string input, DeserializedResourceResult result)
        {
            foreach (var propertyName in SingleLineParts)
            {
                var value = GetSingleLineValue(input, propertyName);
                result.SetProperty(propertyName, System.Reflection.BindingFlags.Public, value);
            }
        }

        private static string GetSingleLineValue(string input, string partKey)
        {
            // The label goes into the regex unescaped, only the first match counts, and '.' stops
            // at \n, so "Path: /a/b\r\n" yields "/a/b" once the trailing \r is trimmed. No match
            // gives an empty string.
            var regex = new Regex(partKey + ": .+");
            return regex.Match(input).Value.Replace(partKey + ": ", "").Trim();
        }

        private static void DeserializeMultiLineParts(string input, DeserializedResourceResult result)
        {
            foreach (var partKey in MultiLineParts)
            {
                var value = GetMultiLineValue(input, partKey);
                result.SetProperty(partKey, System.Reflection.BindingFlags.Public, value);
            }
        }

        private static string GetMultiLineValue(string input, string partKey)
        {
            return TextBetweenTokens(input, partKey + ":", "EndOf" + partKey);
        }

        private static string TextBetweenTokens(string input, string startToken, string endToken)
        {
            // Starts after the first start token and ends at the last end token: "X:\nabc\nEndOfX"
            // gives "abc". A missing token, or an end before the start, returns an empty string.
            var start = input.IndexOf(startToken, StringComparison.Ordinal);
            if (start >= 0)
            {
                start += startToken.Length;
            }
            var end = input.LastIndexOf(endToken, StringComparison.Ordinal);
            
            if (start < 0 || end < 0 || end < start)
            {
                return string.Empty;
            }
            
            return input
                .Substring(start, end - start)
                .NormalizeNewLines()
                .Trim();
        }
    }
}
