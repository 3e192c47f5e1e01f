/*
 * Replaces a loader's free-text LastSourceSchemaTriggerSummary with a structured setting summary
 * object when JSON moves from V2016P0R27 to V2016P0R28. Upgrade removes the old text and picks a
 * branch by its leading type line. A regex splits the text into named parts, and nested data
 * source settings text is turned into a JSON list of key-value pairs. The new object is built by
 * filling JSON templates with values escaped by GetMatch. Each builder returns null when a regex
 * fails, the settings type is unknown or the assembled JSON does not parse, and that null is what
 * gets assigned.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R28;

public class FromV2016P0R27LastSourceSchemaTriggerSummaryUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
{
    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // Only the Loader sub-object carries the summary; JSON without one is left as is.
        var loader = json.SafeValueAs<JsonObject>("Loader");
        if (loader == null)
        {
            return;
        }
        // The old property is removed before its type is examined, so a summary starting with none
        // of the three prefixes below is dropped with nothing written in its place.
        var result = loader.Remove("LastSourceSchemaTriggerSummary");
        if (result == null)
        {
            return;
        }

        var lastSourceSchemaTriggerSummary = result.ToString();
        if (lastSourceSchemaTriggerSummary.StartsWith("Type: FromDataSourceTableLoader", StringComparison.Ordinal))
        {
            var match = GetFromDataSourceTableLoaderVars(lastSourceSchemaTriggerSummary);
            var settings = GetDataSourceSettingsVars(match);
            var table = CreateFromDataSourceTableLoaderJson(match, settings);
            // The table-loader summary is stored under LastSourceTableSchemaSettingSummary; the
            // other two branches write LastSourceSchemaSettingSummary.
            loader["LastSourceTableSchemaSettingSummary"] = table;
        }
        else if (lastSourceSchemaTriggerSummary.StartsWith("Type: SqlStatement", StringComparison.Ordinal))
        {
            // SQL statement summaries have no data source settings; their token lines become the
            // Tokens list instead.
            var match = GetSqlStatmentVars(lastSourceSchemaTriggerSummary);
            var tokens = GetSqlTokens(match);
            var sqlStatement = CreateFromSqlStatementLoaderJson(match, tokens);
            loader["LastSourceSchemaSettingSummary"] = sqlStatement;
        }
        else if (lastSourceSchemaTriggerSummary.StartsWith("Type: FromDataSourceQueryLoader", StringComparison.Ordinal))
        {
            var match = GetFromDataSourceQueryLoaderVars(lastSourceSchemaTriggerSummary);
            var settings = GetDataSourceSettingsVars(match);
            var query = CreateFromDataSourceQueryLoaderJson(match, settings);
            loader["LastSourceSchemaSettingSummary"] = query;
        }
    }

    /// <summary>
    /// Turns the token block into the body of a JSON string array. It splits on a CRLF followed by
    /// eight spaces, trims each piece and wraps it in double quotes. For example, A, then CRLF and
    /// eight spaces, then B becomes "A","B". Returns null when the statement regex did not match.
    /// </summary>
    private string? GetSqlTokens(Match match)
    {
        if (!match.Success)
        {
            return null;
        }

        return match
            .Groups["Tokens"]
            .ToString()
            .Split("\r\n        ")
            .Select(s => "\"" + s.Trim() + "\"")
            .Join(",");
    }
    
    /// <summary>
    /// Builds the SSqlStatementSettingSummary object from an interpolated verbatim template in
    /// which doubled braces are literal braces. The escaped statement goes into a string field, and
    /// the tokens are spliced in as they are as array elements. If the assembled text fails to
    /// parse, null is returned.
    /// </summary>
    private JsonObject? CreateFromSqlStatementLoaderJson(Match match, string? tokens)
    {
        if (!match.Success || tokens == null)
        {
            return null;
        }

        var statement = GetMatch(match, "Statement");

        var json = @$"{{
        ""$type"": ""ObmeDor.SerializationModel.SSqlStatementSettingSummary, ObmeDor.SerializationModel"",
        ""Statement"": ""{statement}"",
        ""Tokens"": {{
            ""$type"": ""System.Collections.Generic.List`1[[System.String, mscorlib]], mscorlib"",
            ""$values"": [
{tokens}
            ]
        }}
    }}";

        try
        {
            return json.ParseJsonObject();
        }
        catch
        {
            return null;
        }
    }
    
    private static JsonObject? CreateFromDataSourceQueryLoaderJson(Match sm, string? settings)
    {
        if (!sm.Success || settings == null)
        {
            return null;
        }

        // Doubled braces are literal braces for FormatWith, which fills {0} with the query, {1}
        // with the data source id and {2} with the settings list JSON, inserted unquoted as an
        // object.
        var json = @"{{
        ""$type"": ""ObmeDor.SerializationModel.SFromDataSourceQueryLoaderSettingSummary, ObmeDor.SerializationModel"",
        ""Query"": ""{0}"",
        ""DataSourceId"": ""{1}"",
        ""DataSourceRefreshSettings"": {{
            ""$type"":  ""ObmeDor.SerializationModel.SDataSourceSettingsDictionary, ObmeDor.SerializationModel"",
            ""Settings"": {2}
    }}}}";

        var jsonString = json.FormatWith(GetMatch(sm, "Query"), GetMatch(sm, "DataSourceId"), settings);
        try
        {
            return jsonString.ParseJsonObject();
        }
        catch
        {
            return null;
        }
    }

    private Match GetFromDataSourceQueryLoaderVars(string summaryString)
    {
        // ExplicitCapture keeps only the named groups, and Singleline lets . cross line breaks. So
        // the greedy DataSourceSettings group takes every settings line up to the last Query:
        // header, including the trailing line break the settings regexes expect, and Query takes
        // the rest of the text.
        var opts = RegexOptions.ExplicitCapture | RegexOptions.Singleline;
        var regex =
            @"Type: FromDataSourceQueryLoader\r?\n" +
            @"    DataSource Id:\r?\n" +
            @"        (?<DataSourceId>[^\r\n]*)\r?\n" +
            @"    DataSource Settings:\r?\n" +
            @"        (?<DataSourceSettings>.*)" +
            @"    Query:\r?\n" +
            @"        (?<Query>.*)$";

        var match = Regex.Match(summaryString, regex, opts);
        return match;
    }

    private Match GetSqlStatmentVars(string summaryString)
    {
        var opts = RegexOptions.ExplicitCapture | RegexOptions.Singleline;
        // Statement takes everything up to the last CRLF followed by the Tokens header, so a
        // multi-line statement stays whole; Tokens takes everything after that header.
        var regex =
            @"^Type: SqlStatement\r?\n" +
            @"    Statement:\r?\n" +
            @"        (?<Statement>.*)\r\n" +
            @"    Tokens:\r?\n(?<Tokens>.*)$";

        var match = Regex.Match(summaryString, regex, opts);
        return match;
    }

    /// <summary>
    /// Builds the SFromDataSourceTableLoaderSettingSummary object by concatenation. Id, schema and
    /// table are escaped by GetMatch and quoted, while settings is inserted raw because it is
    /// already JSON. Returns null when the regex failed, no settings were recognised, or the
    /// assembled text does not parse.
    /// </summary>
    private JsonObject? CreateFromDataSourceTableLoaderJson(Match sm, string? settings)
    {
        JsonObject? result;
        if (sm.Success && settings != null)
        {
            var jsonString =
@"{
        ""$type"": ""ObmeDor.SerializationModel.SFromDataSourceTableLoaderSettingSummary, ObmeDor.SerializationModel"",
        ""DataSourceId"": """ + GetMatch(sm, "DataSourceId") + @""",
        ""DataSourceRefreshSettings"": {
            ""$type"": ""ObmeDor.SerializationModel.SDataSourceSettingsDictionary, ObmeDor.SerializationModel"",
            ""Settings"": " + settings + @"
        },
        ""Schema"": """ + GetMatch(sm, "Schema") + @""",
        ""Table"": """ + GetMatch(sm, "Table") + @"""
}";

            try
            {
                result = jsonString.ParseJsonObject();
            }
            catch
            {
                result = null;
            }
        }
        else
        {
            return null;
        }

        return result;
    }

    private static string GetMatch(Match match, string key)
    {
        // Escapes a captured value for a JSON string literal. Backslashes are doubled first, so
        // the backslashes added afterwards for quotes, tabs and line breaks are not doubled again;
        // for example, a"b\c becomes a\"b\\c.
        return match.Groups[key].ToString().Replace("\\", "\\\\").EscapeByBackslash("\"").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
    }

    /// <summary>
    /// Chooses a parser from the first line of the captured settings block. Only Excel, empty and
    /// CSV settings are recognised; any other type, or text from a failed summary match, yields
    /// null, which makes the summary builders return null.
    /// </summary>
    private string? GetDataSourceSettingsVars(Match summaryMatches)
    {
        var dataSourceSettings = summaryMatches.Groups["DataSourceSettings"].ToString();
        if (dataSourceSettings.StartsWith("Type: ExcelDataSourceSettings", StringComparison.Ordinal))
        {
            return GetExcelDataSourceSettings(dataSourceSettings);
        }
        if (dataSourceSettings.StartsWith("Type: EmptyDataSourceSettings", StringComparison.Ordinal))
        {
            return GetEmptyDataSourceSettings();
        }
        if (dataSourceSettings.StartsWith("Type: CsvDataSourceSettings", StringComparison.Ordinal))
        {
            return GetCsvDataSourceSettings(dataSourceSettings);
        }

        return null;
    }

    private static string? GetCsvDataSourceSettings(string dataSourceSettings)
    {
        var opts = RegexOptions.ExplicitCapture | RegexOptions.Singleline;
        // The settings block is indented twelve spaces, with values at sixteen, as it sits nested
        // in the loader summary; the final \r?\n$ needs the trailing line break that the loader
        // regex leaves inside the DataSourceSettings group.
        var regex = @"^Type: CsvDataSourceSettings\r?\n" +
                    @"            FirstRowIsHeaders:\r?\n" +
                    @"                (?<FirstRowIsHeaders>[^\r\n]*)\r?\n" +
                    @"            Delimiter:\r?\n" +
                    @"                (?<Delimiter>[^\r\n]*)\r?\n" +
                    @"            Quote:\r?\n                (?<Quote>[^\r\n]*)\r?\n" +
                    @"            Escape:\r?\n" +
                    @"                (?<Escape>[^\r\n]*)\r?\n" +
                    @"            Comment:\r?\n" +
                    @"                (?<Comment>[^\r\n]*)\r?\n" +
                    @"            Lcid:\r?\n" +
                    @"                (?<Lcid>[^\r\n]*)\r?\n" +
                    @"            SkipRows:\r?\n" +
                    @"                (?<SkipRows>[^\r\n]*)\r?\n$";
        var match = Regex.Match(dataSourceSettings, regex, opts);
        if (match.Success)
        {
            // Each of the seven values becomes a Key/Value pair in a serialized list of
            // string-object pairs, always as a JSON string, so SkipRows 2 is written as "2"; the
            // braces are doubled for FormatWith.
            return
@"{{
          ""$type"": ""System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib]], mscorlib"",
          ""$values"": [
            {{
              ""Key"": ""FirstRowIsHeaders"",
              ""Value"": ""{0}""
            }},
            {{
              ""Key"": ""Delimiter"",
              ""Value"": ""{1}""
            }},
            {{
              ""Key"": ""Quote"",
              ""Value"": ""{2}""
            }},
            {{
              ""Key"": ""Escape"",
              ""Value"": ""{3}""
            }},
            {{
              ""Key"": ""Comment"",
              ""Value"": ""{4}""
            }},
            {{
              ""Key"": ""Lcid"",
              ""Value"": ""{5}""
            }},
            {{
              ""Key"": ""SkipRows"",
              ""Value"": ""{6}""
            }}
          ]
        }}"
                .FormatWith(
                    GetMatch(match, "FirstRowIsHeaders"),
                    GetMatch(match, "Delimiter"),
                    GetMatch(match, "Quote"),
                    GetMatch(match, "Escape"),
                    GetMatch(match, "Comment"),
                    GetMatch(match, "Lcid"),
                    GetMatch(match, "SkipRows")
                );
        }

        return null;
    }

    /// <summary>
    /// Empty settings carry no values, so a fixed empty pair list is returned without any parsing.
    /// </summary>
    private string? GetEmptyDataSourceSettings()
    {
        var empty =
@"{
          ""$type"": ""System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib]], mscorlib"",
          ""$values"": []
        }";
        return empty;
    }

    private static string? GetExcelDataSourceSettings(string dataSourceSettings)
    {
        var opts = RegexOptions.ExplicitCapture | RegexOptions.Singleline;
        // Same indentation as the CSV settings, but only FirstRowIsHeaders, SkipRows and Lcid, in
        // that order; this template is built by concatenation, so its braces are single.
        var regex = @"^Type: ExcelDataSourceSettings\r" +
                    @"\n            FirstRowIsHeaders:\r" +
                    @"\n                (?<FirstRowIsHeaders>[^\r\n]*)\r?\n" +
                    @"            SkipRows:\r?\n                (?<SkipRows>[^\r\n]*)\r?\n" +
                    @"            Lcid:\r?\n                (?<Lcid>[^\r\n]*)\r?\n$";
        var match = Regex.Match(dataSourceSettings, regex, opts);
        if (match.Success)
        {
            return
@"{
                ""$type"": ""System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib]], mscorlib"",
                ""$values"": [
                    {
                        ""Key"": ""FirstRowIsHeaders"",
                        ""Value"": """ + GetMatch(match, "FirstRowIsHeaders") + @"""
                    },
                    {
                        ""Key"": ""SkipRows"",
                        ""Value"": """ + GetMatch(match, "SkipRows") + @"""
                    },
                    {
                        ""Key"": ""Lcid"",
                        ""Value"": """ + GetMatch(match, "Lcid") + @"""
                    }
                ]
            }";
        }

        return null;
    }

    private static Match GetFromDataSourceTableLoaderVars(string summaryString)
    {
        var opts = RegexOptions.ExplicitCapture | RegexOptions.Singleline;
        // ^ anchors the type line at the very start, the greedy settings group stops at the last
        // Schema: header, and Schema and Table are each taken from one line.
        var regex = @"^" + @"Type: FromDataSourceTableLoader\r?\n" +
                    @"    DataSource Id:\r?\n" +
                    @"        (?<DataSourceId>[^\r\n]*)\r?\n" +
                    @"    DataSource Settings:\r?\n" +
                    @"        (?<DataSourceSettings>.*)" +
                    @"    Schema:\r?\n" +
                    @"        (?<Schema>[^\r?\n]*)\r?\n" +
                    @"    Table:\r?\n" +
                    @"        (?<Table>[^\r?\n]*)$";

        var match = Regex.Match(summaryString, regex, opts);
        return match;
    }

    /// <summary>
    /// JSON for the table loader, the data source query loader and the warehouse query loader all
    /// comes here; a warehouse summary gets a new object only if its text begins with one of the
    /// handled prefixes.
    /// </summary>
    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel" ||
               qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel" ||
               qualifiedClassName == "ObmeDor.SerializationModel.SFromWarehouseQueryLoader, ObmeDor.SerializationModel";
    }

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        throw new NotImplementedException();
    }
    public Version FromVersion => global::ObmeDor.Core.LegacyModellerVersion.V2016P0R27;
    public Version ToVersion => global::ObmeDor.Core.LegacyModellerVersion.V2016P0R28;
}
