/*
 * Rewrites one legacy text property on a serialized model-server object into two structured JSON
 * objects, one for the cube connection and one for the warehouse connection. Upgrade reads and
 * removes the old text, then matches it against a single anchored regex with named groups. Both
 * builders share that one Match and fill a JSON template, escaping each value through GetMatch so
 * it fits inside a JSON string. A failed match or a template that cannot be parsed stores null
 * instead of throwing. CanUpgrade limits this step to one serialized class name.
 */
using System;
using System.Text.RegularExpressions;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R29
{
    /// <summary>
    /// Upgrades the pre-R29 single <c>LastTestConnectionTriggerSummary</c> string property on
    /// the cube into the per-kind settings-summary objects introduced in R29
    /// (<c>LastCubeTestConnectionSettingSummary</c> and
    /// <c>LastWarehouseTestConnectionSettingsSummary</c>).
    /// </summary>
    public class FromV2016P0R28LastTestConnectionTriggerSummaryUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The value is read before removal because the old property is dropped even when it
            // holds text; a null value leaves both new properties unset.
            var legacySummary = json.SafeValueAs<string>("LastTestConnectionTriggerSummary");
            json.Remove("LastTestConnectionTriggerSummary");

            if (legacySummary != null)
            {
                // One regex match decides both new properties, so a summary that does not fit the
                // layout yields null for both.
                var matches = ExtractVariables(legacySummary);
                json["LastCubeTestConnectionSettingSummary"] = CreateLastCubeTestConnectionSettingSummary(matches);
                json["LastWarehouseTestConnectionSettingsSummary"] = CreateLastWarehouseTestConnectionSettingsSummary(matches);
            }
        }

        private static JsonObject CreateLastCubeTestConnectionSettingSummary(Match matches)
        {
            // A non-matching summary still writes the new property name, holding null.
            if (!matches.Success)
                return null;

            try
            {
                // Port and RunQueryAsCurrentUser go in unquoted, so they must already be a JSON
                // number and literal; lowercasing turns a captured True into true. The UserName
                // line in the pattern has only 12 spaces of indent, so the group also captures the
                // value's extra leading spaces, which TrimStart removes.
                return
    @"{{
    ""$type"": ""ObmeDor.SerializationModel.SAnalysisServicesConnectionInfoSettingSummary, ObmeDor.SerializationModel"",
    ""Server"": ""{0}"",
    ""Port"": {1},
    ""ConnectAsAccount"": ""{2}"",
    ""RunQueryAsCurrentUser"": {3},
    ""UserName"": ""{4}"",
    ""Password"": ""{5}""
}}".FormatWith(GetMatch(matches, "CubeServer"),
               GetMatch(matches, "Port"),
               GetMatch(matches, "ConnectAsAccount"),
               GetMatch(matches, "RunQueryAsCurrentUser").ToLowerInvariant(),
               GetMatch(matches, "CubeUserName").TrimStart(),
               GetMatch(matches, "CubePassword"))
                .ParseJsonObject();
            }
            catch
            {
                // Any exception, such as a non-numeric Port producing invalid JSON, gives null
                // instead of a partial object.
                return null;
            }
        }

        private static JsonObject CreateLastWarehouseTestConnectionSettingsSummary(Match matches)
        {
            if (!matches.Success)
                return null;

            try
            {
                // All four values are quoted here, and TrimStart strips the extra indent captured
                // for WarehouseUser, as for the cube user.
                return
    @"{{
    ""$type"": ""ObmeDor.SerializationModel.SMsSqlServerConnectionInfo, ObmeDor.SerializationModel"",
    ""Authentication"": ""{0}"",
    ""Server"": ""{1}"",
    ""UserName"": ""{2}"",
    ""Password"": ""{3}""
}}".FormatWith(GetMatch(matches, "Authentication"),
               GetMatch(matches, "WarehouseServer"),
               GetMatch(matches, "WarehouseUser").TrimStart(),
               GetMatch(matches, "WarehousePassword"))
                .ParseJsonObject();
            }
            catch
            {
                return null;
            }
        }

        private static Match ExtractVariables(string summary)
        {
            // ^ and $ with no Multiline option require the whole summary to follow this layout;
            // \r?\n accepts either line ending, and [^\r\n]* keeps each value on one line.
            // ExplicitCapture keeps only the named groups.
            return Regex.Match(
                summary,
                @"^Type: MicrosoftModelServer\r?\n" +
                @"    Cube:\r?\n" +
                @"        Type: AnalysisServicesServerConnectionInfo\r?\n" +
                @"            Server:\r?\n" +
                @"                (?<CubeServer>[^\r\n]*)\r?\n" +
                @"            Port:\r?\n" +
                @"                (?<Port>[^\r\n]*)\r?\n" +
                @"            ConnectAsAccount:\r?\n" +
                @"                (?<ConnectAsAccount>[^\r\n]*)\r?\n" +
                @"            RunQueryAsCurrentUser:\r?\n" +
                @"                (?<RunQueryAsCurrentUser>[^\r\n]*)\r?\n" +
                @"            UserName:\r?\n" +
                @"            (?<CubeUserName>[^\r\n]*)\r?\n" +
                @"            Password:\r?\n" +
                @"                (?<CubePassword>[^\r\n]*)\r?\n" +
                @"    Warehouse:\r?\n" +
                @"        Type: MsSqlServerServerConnectionInfo\r?\n" +
                @"            Server:\r?\n" +
                @"                (?<WarehouseServer>[^\r\n]*)\r?\n" +
                @"            Authentication:\r?\n" +
                @"                (?<Authentication>[^\r\n]*)\r?\n" +
                @"            UserName:\r?\n" +
                @"            (?<WarehouseUser>[^\r\n]*)\r?\n" +
                @"            Password:\r?\n" +
                @"                (?<WarehousePassword>[^\r\n]*)$",
                RegexOptions.Singleline | RegexOptions.ExplicitCapture);
        }

        private static string GetMatch(Match match, string key)
        {
            // Backslashes are doubled first, so the backslashes that the later escapes add are not
            // doubled again; for example a value a\b followed by a tab becomes a\\b\t.
            return match.Groups[key].ToString()
                .Replace(@"\", @"\\")
                .EscapeByBackslash(@"""")
                .Replace("\t", @"\t")
                .Replace("\r", @"\r")
                .Replace("\n", @"\n");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // The comparison is exact and case-sensitive against the assembly-qualified name.
            return qualifiedClassName == "ObmeDor.SerializationModel.SMicrosoftModelServer, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Together with ToVersion, this places the step between R28 and R29.
        /// </summary>
        public Version FromVersion => LegacyModellerVersion.V2016P0R28;

        public Version ToVersion => LegacyModellerVersion.V2016P0R29;
    }
}
