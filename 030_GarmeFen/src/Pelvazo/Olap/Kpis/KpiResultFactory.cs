/*
 * Turns an XMLA multidimensional (mddataset) query result into KPI results. BuildKpiResult checks
 * for an Axis1. Without one, a single KpiResult is read from the cells starting at ordinal 0. With
 * one, each Axis1 tuple becomes its own KpiResult, keyed by its members' unique names and gathered
 * into a KpiCompositeResult. ExtractKpiResult pairs each cell with an Axis0 tuple through its
 * CellOrdinal, parses the tuple name with kpiTupleRegex to pick the period and pin, and buffers
 * boundaries and other pins for AddBoundariesAndOtherPins to order at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using GarmeFen.Core;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Security;
using Pelvazo.Text;
using Autofac;
using System.Text.RegularExpressions;
using Pelvazo.Serialization;
using Serilog;

namespace Pelvazo.Olap.Kpis
{
  public static class KpiResultFactory
  {
    private const string NSXMLA = "urn:schemas-microsoft-com:xml-analysis";
    private const string NSXMLA_PREFIX = "xa";

    private const string NSXMLA_ROWSET = "urn:schemas-microsoft-com:xml-analysis:rowset";
    private const string NSXMLA_ROWSET_PREFIX = "xars";

    private const string NSXMLA_MD_DATASET = "urn:schemas-microsoft-com:xml-analysis:mddataset";
    private const string NSXMLA_MD_DATASET_PREFIX = "xamd";

    private const string NSXMLA_EXCEPTION = "urn:schemas-microsoft-com:xml-analysis:exception";
    private const string NSXMLA_EXCEPTION_PREFIX = "xaex";

    private const string NSXSD = "http://www.w3.org/2001/XMLSchema";
    private const string NSXSD_PREFIX = "xsd";

    private const string NSSQL = "urn:schemas-microsoft-com:xml-data";
    private const string NSSQL_PREFIX = "sql";

    private const string NSXSL = "http://www.w3.org/1999/XSL/Transform";
    private const string NSXSL_PREFIX = "xsl";

    /// <summary>
    /// Cached manager, created on the first read of XmlaNamespaceManager and reused by every later
    /// XPath query.
    /// </summary>
    private static XmlNamespaceManager _xmlaNamespaceManager;

    /// <summary>
    /// Splits the single History cell text into its separate trend values.
    /// </summary>
    private const char TrendValueSeparator = ';';

    /// <summary>
    /// The prefixes registered here are the ones the XPath strings below use; only the namespace
    /// URIs must match the result document, whatever prefixes the document itself uses.
    /// </summary>
    private static XmlNamespaceManager XmlaNamespaceManager
    {
      get
      {
        if (_xmlaNamespaceManager == null)
        {
          // The document only supplies a name table for the manager to share.
          XmlDocument xmlDocument = new XmlDocument();

          _xmlaNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
          _xmlaNamespaceManager.AddNamespace(NSXMLA_PREFIX, NSXMLA);
          _xmlaNamespaceManager.AddNamespace(NSXMLA_ROWSET_PREFIX, NSXMLA_ROWSET);
          _xmlaNamespaceManager.AddNamespace(NSXMLA_MD_DATASET_PREFIX, NSXMLA_MD_DATASET);
          _xmlaNamespaceManager.AddNamespace(NSXMLA_EXCEPTION_PREFIX, NSXMLA_EXCEPTION);
          _xmlaNamespaceManager.AddNamespace(NSXSD_PREFIX, NSXSD);
          _xmlaNamespaceManager.AddNamespace(NSSQL_PREFIX, NSSQL);
          _xmlaNamespaceManager.AddNamespace(NSXSL_PREFIX, NSXSL);
        }

        return _xmlaNamespaceManager;
      }
    }

    /// <summary>
    /// Expects a result whose root is xamd:root. The Axis0 list holds one entry per member UName
    /// and is indexed by cell ordinal, so entries line up with tuples when each Axis0 tuple has one
    /// member.
    /// </summary>
    public static IKpiResult BuildKpiResult(IXPathNavigable queryResultXml, NumberFormat desiredFormat)
    {
      IKpiResult result;

      var navigator = queryResultXml.CreateNavigator();
      var axis0Tuples = navigator.Select("/xamd:root/xamd:Axes/xamd:Axis[@name='Axis0']/xamd:Tuples/xamd:Tuple/xamd:Member/xamd:UName", XmlaNamespaceManager).Cast<XPathNavigator>().ToList();
      // Cells are later matched by their CellOrdinal attribute rather than by list position, so
      // ordinals missing from CellData only leave pins unset.
      var cells = navigator.Select("/xamd:root/xamd:CellData/xamd:Cell", XmlaNamespaceManager).Cast<XPathNavigator>().ToList();

      // No Axis1 element means a single KPI without dimensionality, whose cells start at ordinal
      // 0.
      if (navigator.Select("/xamd:root/xamd:Axes/xamd:Axis[@name='Axis1']", XmlaNamespaceManager).Count == 0)
      {
        // No dimensionality query
        result = ExtractKpiResult(axis0Tuples, cells, 0, desiredFormat);
      }
      else
      {
        // With dimensionality query
        var axis1Tuples = navigator.Select("/xamd:root/xamd:Axes/xamd:Axis[@name='Axis1']/xamd:Tuples/xamd:Tuple", XmlaNamespaceManager).Cast<XPathNavigator>().ToList();
        result = ExtractDimensionalKpiResult(axis1Tuples, axis0Tuples, cells, desiredFormat);
      }

      return result;
    }

    /// <summary>
    /// Cell ordinals run row by row, so each Axis1 tuple owns a block of Axis0-count ordinals. With
    /// 3 Axis0 tuples, the second Axis1 tuple reads ordinals 3 to 5, which is why offset grows by
    /// the Axis0 count after each row.
    /// </summary>
    private static KpiCompositeResult ExtractDimensionalKpiResult(IEnumerable<XPathNavigator> dimensionAxisTuples, IEnumerable<XPathNavigator> resultAxisTuples, IEnumerable<XPathNavigator> cells, NumberFormat desiredFormat)
    {
      var results = new Dictionary<string, IKpiResult>();
      int offset = 0;
      foreach (var dimensionAxisMember in dimensionAxisTuples)
      {
        // Multi-member tuples are keyed by their unique names joined with "|", e.g. "A|B".
        var dimensionKey = string.Join("|", dimensionAxisMember
            .Select("xamd:Member/xamd:UName", XmlaNamespaceManager)
            .Cast<XPathNavigator>()
            .Select(memberNode => memberNode.Value)
            .ToArray()
          );

        // A key containing this marker text is stored under the shared aggregate key instead of
        // its member names.
        if (dimensionKey.Contains("Aggregate{10277ADC}"))
        {
          dimensionKey = KpiCompositeResult.AggregateKey;
        }

        KpiResult result = ExtractKpiResult(resultAxisTuples, cells, offset, desiredFormat);

        result.Caption = string.Join(", ", dimensionAxisMember.Select("xamd:Member/xamd:Caption", XmlaNamespaceManager)
            .Cast<XPathNavigator>()
            .Select(memberNode => memberNode.Value)
            .ToArray()
          );

        // A repeated key overwrites the earlier entry, so the last tuple with that key wins.
        results[dimensionKey] = result;

        // Prepare for next time around
        offset += resultAxisTuples.Count();
      }

      return new KpiCompositeResult(results);
    }

    /// <summary>
    /// Fills a current result and a previous-period result from the same window of cells and links
    /// the second as PreviousResult; only the current one is returned.
    /// </summary>
    private static KpiResult ExtractKpiResult(IEnumerable<XPathNavigator> resultAxisTuples, IEnumerable<XPathNavigator> cells, int cellOrdinalOffset, NumberFormat desiredFormat)
    {
      var current = new KpiResult();
      var previous = new KpiResult();
      current.PreviousResult = previous;
      var currentBoundaries = new Dictionary<string, FormattedNumber>();
      var currentOtherPins = new Dictionary<int, FormattedNumber>();
      var currentOtherPinTimeMembers = new Dictionary<int, string>();
      var previousBoundaries = new Dictionary<string, FormattedNumber>();
      var previousOtherPins = new Dictionary<int, FormattedNumber>();
      var previousOtherPinTimeMembers = new Dictionary<int, string>();

      // Takes the cells whose ordinals lie in [offset, offset + Axis0 count); SkipWhile and
      // TakeWhile rely on the cells being in ascending ordinal order. With offset 3 and 3 tuples,
      // that is ordinals 3, 4 and 5.
      var currentTuplesGroup = cells
        .SkipWhile(cellNode => GetOrdinal(cellNode) < cellOrdinalOffset)
        .TakeWhile(cellNode => GetOrdinal(cellNode) < cellOrdinalOffset + resultAxisTuples.Count());
      foreach (var cellNode in currentTuplesGroup)
      {
        // Relative ordinal, used as the index into the Axis0 tuple list.
        int cellOrdinal = GetOrdinal(cellNode) - cellOrdinalOffset;
        var kpiTuple = resultAxisTuples.ElementAt(cellOrdinal);

        // Cells whose tuple name does not have the KPI pin shape are ignored.
        if (kpiTupleRegex.IsMatch(kpiTuple.Value))
        {
          var matchedKpiTuple = kpiTupleRegex.Match(kpiTuple.Value);

          KpiResult resultContext;
          Dictionary<string, FormattedNumber> boundaryContext;
          Dictionary<int, FormattedNumber> otherPinContext;
          Dictionary<int, string> otherPinTimeMembersContext;

          // A "Previous " prefix routes the value into the previous-period result and its own
          // boundary and pin dictionaries.
          if (matchedKpiTuple.Groups["Previous"].Success)
          {
            resultContext = previous;
            boundaryContext = previousBoundaries;
            otherPinContext = previousOtherPins;
            otherPinTimeMembersContext = previousOtherPinTimeMembers;
          }
          else
          {
            resultContext = current;
            boundaryContext = currentBoundaries;
            otherPinContext = currentOtherPins;
            otherPinTimeMembersContext = currentOtherPinTimeMembers;
          }

          var kpiMeasure = matchedKpiTuple.Groups["Name"].Value;
          // The index is optional and defaults to 0. For a UName "[M].[Previous Other 2:g]", the
          // match gives Previous, Name "Other", Index 2 and Guid "g".
          var kpiMeasureIndex = matchedKpiTuple.Groups["Index"].Value.IsNotEmpty() ? int.Parse(matchedKpiTuple.Groups["Index"].Value, CultureInfo.InvariantCulture) : 0;

          var cellValue = cellNode.SelectSingleNode("xamd:Value", XmlaNamespaceManager);

          // A cell without a Value element leaves its pin untouched.
          if (cellValue != null)
          {
            // Check for query error
            var errorNode = cellValue.SelectSingleNode("xamd:Error", XmlaNamespaceManager);
            // A cell-level error aborts the whole build with an OlapException carrying the error
            // code, caption and description.
            if (errorNode != null)
            {
              AdomdQueryRunner.ExtractCellError(errorNode, XmlaNamespaceManager, out var errorCode, out var errorCaption, out var errorDescription);
              var queryException = new OlapException(errorCaption, errorDescription, QueryText.Error_Query)
              {
                ASErrorCode = errorCode
              };
              throw queryException;
            }

            // "Time Members of" cells hold text rather than numbers. The trimmed text is stored,
            // and names other than the four below are ignored.
            if (matchedKpiTuple.Groups["Time"].Success)
            {
              // Time members of Actual / Target / Anchor / other pins
              var membersOf = cellValue.Value.Trim();

              switch (kpiMeasure)
              {
                case "Actual":
                  resultContext.TimeMembersOfActual = membersOf;
                  break;
                case "Target":
                  resultContext.TimeMembersOfTarget = membersOf;
                  break;
                case "Anchor":
                  resultContext.TimeMembersOfAnchor = membersOf;
                  break;
                case "Other":
                  otherPinTimeMembersContext[kpiMeasureIndex] = membersOf;
                  break;
              }
            }
            else if (kpiMeasure == "History")
            {
              // History is replaced, not appended; for example, "1.5;x;2" gives 1.5, null, 2.
              resultContext.History.Clear();
              resultContext.History.AddRange(ExtractTrendHistory(cellValue));
            }
            else
            {
              FormattedNumber kpiCellValue;
              // Values are parsed with the invariant culture. The display text prefers the cube's
              // FmtValue and otherwise formats the number with the current formatting culture.
              if (double.TryParse(cellValue.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsedCellValue))
              {
                var formattedValue = cellNode.SelectSingleNode("xamd:FmtValue", XmlaNamespaceManager)?.Value ??
                                     parsedCellValue.ToString(GarmeFen.Core.Cultures.CurrentCultures.Formatting);
                var formatString = cellNode.SelectSingleNode("xamd:FormatString", XmlaNamespaceManager)?.Value;
                var language = cellNode.SelectSingleNode("xamd:Language", XmlaNamespaceManager)?.Value;

                kpiCellValue =
                  FormattedNumberFactory.CreateFromCubeFormat(parsedCellValue, formattedValue, formatString, language, desiredFormat, formatString);
              }
              else
              {
                // An unparsable value is logged and still stored as FormattedNumber.Empty on its
                // pin.
                Log.Information("KPI value {CellValue} on {KPIPinName} could not be parsed", cellValue.Value, kpiMeasure);
                kpiCellValue = FormattedNumber.Empty;
              }

              switch (kpiMeasure)
              {
                case null:
                  // Convenient break point candidate
                  break;
                case "Actual": // Actual
                  resultContext.Actual = kpiCellValue;
                  break;
                case "Variance": // Variance
                  resultContext.Variance = kpiCellValue;
                  break;
                case "Target": // Target
                  resultContext.Target = kpiCellValue;
                  break;
                case "Anchor": // Anchor
                  resultContext.Anchor = kpiCellValue;
                  break;
                case "Maximum": // Maximum
                  // Dictionary.Add throws if the same context receives a second Maximum; the same
                  // holds for Minimum and for repeated Boundary keys.
                  boundaryContext.Add("Maximum", kpiCellValue);
                  break;
                case "Minimum": // Minimum
                  boundaryContext.Add("Minimum", kpiCellValue);
                  break;
                case "Rollup": // Rollup/Rollup Reversed
                  resultContext.RollupValue = kpiCellValue;
                  break;
                case "Trend": // Trend
                  resultContext.Trend = kpiCellValue;
                  break;
                case "Boundary": // Boundaries
                  // Boundary keys combine the Guid group and the index, e.g. "g,1", and these keys
                  // become the boundary names.
                  boundaryContext.Add(matchedKpiTuple.Groups["Guid"] + "," + kpiMeasureIndex, kpiCellValue);
                  break;
                case "Other": // Other pins
                  // Other pins are keyed by index, and a repeat replaces the earlier value.
                  otherPinContext[kpiMeasureIndex] = kpiCellValue;
                  break;
                case "ActualReferenceRequiresShowPrevious":
                  break; // Nothing to do here since this measure ends up as something else
              }
            }
          }
        }
      }

      // Runs after every cell is read, so boundaries are sorted and clamped as a whole regardless
      // of cell order.
      AddBoundariesAndOtherPins(current, currentBoundaries, currentOtherPins, currentOtherPinTimeMembers);
      AddBoundariesAndOtherPins(previous, previousBoundaries, previousOtherPins, previousOtherPinTimeMembers);

      return current;
    }

    /// <summary>
    /// Matches names shaped "[x].[Time Members of Previous Name Index:Guid]", where the time
    /// prefix, the Previous prefix and the index are optional. For "[M].[Time Members of
    /// Actual:g]", Time succeeds, Previous fails and Name is "Actual".
    /// </summary>
    private static readonly Regex kpiTupleRegex = new Regex(@"\[.*?\]\.\[(?<Time>Time Members of )?(?<Previous>Previous )?(?<Name>[a-zA-Z]+)(?: (?<Index>\d+?))?:(?<Guid>.*?)\]", RegexOptions.Compiled);

    /// <summary>
    /// Every segment yields one entry, so empty or unparsable segments keep their position as null.
    /// </summary>
    private static IEnumerable<double?> ExtractTrendHistory(XPathItem cellValue)
    {
      return cellValue
        .Value
        .Split(TrendValueSeparator)
        .Select(TryParseAsDouble)
        .ToList();
    }

    private static double? TryParseAsDouble(string value)
    {
      // AllowThousands with the invariant culture reads "1,234" as 1234; commas do not clash with
      // the ';' separator.
      return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var parsedValue)
        ? parsedValue
        : (double?)null;
    }

    private static int GetOrdinal(XPathNavigator cellNode)
    {
      // GetAttribute returns an empty string when CellOrdinal is absent, which makes int.Parse
      // throw a FormatException.
      return int.Parse(cellNode.GetAttribute("CellOrdinal", ""), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Boundaries need to be added in the correct order..
    /// </summary>
    private static void AddBoundariesAndOtherPins(KpiResult resultContext, Dictionary<string, FormattedNumber> boundaryContext, Dictionary<int, FormattedNumber> otherPinContext, Dictionary<int, string> otherPinTimeMembersContext)
    {
      // A single boundary that isn't a real number leaves Boundaries empty instead of partly
      // filled. Other pins are still filled in before returning.
      resultContext.Boundaries.Clear();

      // Give up if any boundary could not be parsed.
      var unparseableBoundaries = boundaryContext.Where(formattedNumber => !formattedNumber.Value.IsRealNumber).ToList();

      if (unparseableBoundaries.Any())
      {
        resultContext.OtherPins.Clear();
        resultContext.OtherPins.AddRange(otherPinContext.OrderBy(p => p.Key).Select(p => new NamedKpiResult(p.Key.ToPlainString(), p.Value, otherPinTimeMembersContext.Get(p.Key))));
        return;
      }

      // With both present, the output is Minimum, then every other boundary in ascending order
      // clamped into range, then Maximum. For example, Minimum 100, Maximum 0 and boundaries 120
      // and -5 swap to 0..100 and give 0, 0, 100, 100.
      if (boundaryContext.ContainsKey("Minimum") && boundaryContext.ContainsKey("Maximum"))
      {
        // If we've found minimum and maximum, use them to constrain all other boundaries
        FormattedNumber maximum = boundaryContext["Maximum"];
        FormattedNumber minimum = boundaryContext["Minimum"];

        if (minimum.NumericValue > maximum.NumericValue)
        {
          var tempContainer = minimum;
          minimum = maximum;
          maximum = tempContainer;
        }

        // Removed so the loop below does not list them a second time.
        boundaryContext.Remove("Minimum");
        boundaryContext.Remove("Maximum");

        resultContext.Boundaries.Add(new NamedKpiResult("Minimum", minimum));

        foreach (var kvp in boundaryContext.OrderBy(p => p.Value.NumericValue))
        {
          FormattedNumber kpiCellValue = kvp.Value;

          // A clamped boundary keeps its own key but takes the minimum's or maximum's
          // FormattedNumber.
          if (kpiCellValue.NumericValue < minimum.NumericValue)
          {
            kpiCellValue = minimum;
          }
          else if (kpiCellValue.NumericValue > maximum.NumericValue)
          {
            kpiCellValue = maximum;
          }

          resultContext.Boundaries.Add(new NamedKpiResult(kvp.Key, kpiCellValue));
        }

        resultContext.Boundaries.Add(new NamedKpiResult("Maximum", maximum));
      }
      else
      {
        // With only one of Minimum or Maximum present, it is sorted in with the others under its
        // own key, and nothing is clamped.
        resultContext.Boundaries.AddRange(
          boundaryContext.OrderBy(p => p.Value.NumericValue).Select(p => new NamedKpiResult(p.Key, p.Value))
          );
      }

      resultContext.OtherPins.Clear();
      // Other pins are ordered by index and named from the index via ToPlainString, and each gets
      // the time members stored under the same index.
      resultContext.OtherPins.AddRange(otherPinContext.OrderBy(p => p.Key).Select(p => new NamedKpiResult(p.Key.ToPlainString(), p.Value, otherPinTimeMembersContext.Get(p.Key))));
    }
  }
}
