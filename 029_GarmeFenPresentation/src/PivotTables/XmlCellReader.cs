/*
 * Turns a cell value string into typed cell content. CreateCellContent tries three readers in
 * order and keeps the first non-null result. First it parses the value as XML and looks for a KPI
 * status image or a serialized status or sparkline span, then it looks for an HTML link with an
 * absolute href, and last it strips HTML and keeps plain text. Empty input gives empty text, and
 * any exception escaping the readers becomes error content.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Pelvazo.Text;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PivotTables
{
    public class XmlCellReader
    {
        /// <summary>
        /// Runs of two or more whitespace characters other than CR and LF.
        /// </summary>
        private static readonly Regex MultipleWhiteSpaceRegEx = new Regex(@"[^\S\r\n]{2,}", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.Multiline);

        /// <summary>
        /// Matches lower-case &lt;br&gt;, &lt;br/&gt; and &lt;br /&gt;.
        /// </summary>
        private static readonly Regex HtmlNewLineRegEx = new Regex(@"<br\s?/?>", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.Multiline);

        /// <summary>
        /// The character after "&lt;" must be neither whitespace nor a digit, so text such as "x
        /// &lt;5 or y&gt;" is kept.
        /// </summary>
        private static readonly Regex HtmlTagRegEx = new Regex(@"<[^\s\d][^<>]*>", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.Multiline);

        /// <summary>
        /// Splits a data URI of the form "data:Name/Format;Encoding,Data"; only Name is used, as
        /// the KPI status.
        /// </summary>
        private static readonly Regex ImageSrcRegEx =
            new Regex(@"^(?i:data:)(?<Name>\w*)(?:/)(?<Format>\w*)(?:;)(?<Encoding>\w*)(?:,)(?<Data>.*)$",
                      RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Captures the quoted href and the inner content of an &lt;a&gt; element.
        /// </summary>
        private static readonly Regex HtmlLinkRegEx =
            new Regex("<a [^>]*href=['\"]([^'\"]*)['\"][^>]*>(.*?)</a>", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled);

        public ICellContent CreateCellContent(string value)
        {
            if (value.IsNullOrEmpty())
            {
                return new TextContent(string.Empty);
            }
            try
            {
                // CreateFromHtml never returns null, so the chain always produces content.
                var content = CreateFromXml(value) ?? CreateFromHtmlHyperlink(value) ?? CreateFromHtml(value);
                return content;
            }
            catch
            {
                // For example, a missing key or a bad number in a status span throws, and the cell
                // shows error content.
                return CreateError();
            }
        }

        private static ICellContent CreateFromXml(string value)
        {
            var doc = new XmlDocument();
            try
            {
                // Wrapping the value in a root element lets values with several top-level nodes
                // parse. Every "&" is escaped so bare ampersands do not break parsing, which also
                // turns existing entity references into literal text.
                doc.LoadXml("<root>" + value.Replace("&", "&amp;") + "</root>");
                // A single text node means plain text, and returning null passes it on to the link
                // and HTML readers.
                if (IsTextContent(doc))
                {
                    return null;
                }
                var kpiContent = CreateFromKpiStatusImage(doc);
                if (kpiContent != null)
                {
                    return kpiContent;
                }
                var serializedContent = CreateFromSerializedContent(doc);
                if (serializedContent != null)
                {
                    return serializedContent;
                }
            }
            catch (XmlException)
            {
                // Malformed XML is not treated as an error; the value falls through to the other
                // readers.
                return null;
            }
            return null;
        }

        private static ICellContent CreateFromHtml(string value)
        {
            return new TextContent(HtmlToText(value));
        }

        private static string HtmlToText(string value)
        {
            string text = MultipleWhiteSpaceRegEx.Replace(value, " ");
            text = HtmlNewLineRegEx.Replace(text, Environment.NewLine);
            text = text.Remove(HtmlTagRegEx);
            return text;
        }

        private static bool IsTextContent(XmlDocument doc)
        {
            // DocumentElement is always the root element added in CreateFromXml.
            return doc.DocumentElement!.ChildNodes.Count == 1 && doc.DocumentElement.FirstChild!.NodeType == XmlNodeType.Text;
        }

        private static ICellContent CreateError()
        {
            return new ErrorContent(CellSetResourceText.Error_UnknownCellContent);
        }

        private static ICellContent CreateFromKpiStatusImage(XmlDocument doc)
        {
            // Only the src of an img directly under the root is checked.
            XmlNode node = doc.SelectSingleNode("/root/img/@src");
            if (node != null)
            {
                Match match = ImageSrcRegEx.Match(node.Value);
                // Name is matched to a KpiStatus ignoring case, so "data:green/png;base64,..."
                // gives Green; a name that does not parse gives null.
                if (match.Success && Enum.TryParse(match.Groups["Name"].Value, true, out KpiStatus status))
                {
                    return new KpiStatusContent(status);
                }
            }
            return null;
        }

        /// <summary>
        /// The numbers carried by the "type" key of a serialized status.
        /// </summary>
        private enum KpiStatusType
        {
            LessIsBetter = 1,
            MiddleIsBetter = 2,
            MoreIsBetter = 3
        }

        private static ICellContent CreateFromSerializedContent(XmlDocument doc)
        {
            // Only the first span directly under the root is read, and it needs both the data-type
            // and d attributes. An unknown data-type gives error content instead of null.
            XmlNode node = doc.SelectSingleNode("/root/span");
            if (node != null && node.Attributes!=null)
            {
                var typeAttribute = node.Attributes["data-type"];
                var dataAttribute = node.Attributes["d"];
                if (typeAttribute != null && dataAttribute != null)
                {
                    switch (typeAttribute.Value)
                    {
                        case "status":
                            return new KpiStatusContent(DeserializeStatusData(dataAttribute.Value));
                        case "sparkline":
                            return new SparklineContent(DeserializeSparklineData(dataAttribute.Value));
                        default:
                            return CreateError();
                    }
                }
            }
            return null;
        }

        private static KpiStatus DeserializeStatusData(string value)
        {
            const char separator = ':';
            // Expects flat "key: value" pairs such as "{value: 5, orange: 3, green: 8, type: 3}".
            // A duplicate or missing key throws, and CreateCellContent turns that into error
            // content.
            var data = value.Trim('{', '}')
                            .Split(',')
                            .Select(x => x.Split(separator))
                            .ToDictionary(x => x[0].Trim(), x => x[1].Trim());
            double kpiValue = ParseToDouble(data["value"]);
            // "orange" supplies the middle threshold and "green" the top one.
            double middleValue = ParseToDouble(data["orange"]);
            double topValue = ParseToDouble(data["green"]);
            return GetKpiStatus((KpiStatusType)ParseToInt(data["type"]), kpiValue, middleValue, topValue);
        }

        private static IReadOnlyList<double?> DeserializeSparklineData(string value)
        {
            // Each comma-separated entry keeps its position, and entries that fail the
            // IsNotEmptyOrWhiteSpace check become null; "[1.5,2]" gives [1.5, 2].
            return value.Trim('[', ']')
                        .Split(',')
                        .Select(x => x.IsNotEmptyOrWhiteSpace() ? (double?)ParseToDouble(x) : null)
                        .ToList();
        }

        private static KpiStatus GetKpiStatus(KpiStatusType type, double kpiValue, double middleValue, double topValue)
        {
#pragma warning disable format
            // Both thresholds are inclusive. For LessIsBetter with thresholds 3 and 8, a value of
            // 5 is Orange, 9 is Red and 2 is Green. MiddleIsBetter gives Green only from the
            // middle threshold up to just below the top one, and Red otherwise. Any other type
            // number gives Red.
            return type switch
                   {
                       KpiStatusType.LessIsBetter => kpiValue >= topValue ? KpiStatus.Red : kpiValue >= middleValue ? KpiStatus.Orange : KpiStatus.Green,
                       KpiStatusType.MiddleIsBetter => kpiValue >= topValue ? KpiStatus.Red : kpiValue >= middleValue ? KpiStatus.Green : KpiStatus.Red,
                       KpiStatusType.MoreIsBetter => kpiValue >= topValue ? KpiStatus.Green : kpiValue >= middleValue ? KpiStatus.Orange : KpiStatus.Red,
                       _ => KpiStatus.Red
                   };
#pragma warning restore format
        }

        private static ICellContent CreateFromHtmlHyperlink(string value)
        {
            // Only the first link is used, and text outside it is dropped.
            Match match = HtmlLinkRegEx.Match(value);
            if (match.Success)
            {
                Group hrefGroup = match.Groups[1];
                Group contentGroup = match.Groups[2];

                try
                {
                    // A relative or malformed href throws UriFormatException, so the method
                    // returns null and the value is read as HTML text instead.
                    var uri = new Uri(hrefGroup.Value, UriKind.Absolute);
                    return new HyperlinkContent(HtmlToText(contentGroup.Value), uri);
                }
                catch (UriFormatException)
                {
                    return null;
                }
            }
            return null;
        }

        private static double ParseToDouble(string text)
        {
            // NumberStyles.Any with the invariant culture takes "." as the decimal point, whatever
            // the current culture is.
            return double.Parse(text, NumberStyles.Any, CultureInfo.InvariantCulture);
        }

        private static int ParseToInt(string text)
        {
            return int.Parse(text, NumberStyles.Any, CultureInfo.InvariantCulture);
        }
    }
}
