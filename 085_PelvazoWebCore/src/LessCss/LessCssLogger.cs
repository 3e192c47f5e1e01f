/*
 * Compiles LESS source to CSS with the dotless engine and turns any logged compiler error into a
 * LessCssParseException. Variable definitions can optionally be prepended to the source.
 * LessCssLogger keeps engine messages in one list per level, but only the error list is read
 * afterwards, through HasErrors and BuildErrorDetails. Imports resolve to nothing, the
 * autoContrast function is registered through LessPlugins, and CSS lines left with an empty value
 * are stripped from the output.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using dotless.Core;
using dotless.Core.Importers;
using dotless.Core.Loggers;
using dotless.Core.Parser;
using dotless.Core.Parser.Tree;
using dotless.Core.Plugins;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core.LessCss.Plugins;

namespace Pelvazo.Web.Core.LessCss;

public class LessCssLogger : ILogger
{
    private readonly List<string> _errors = [];
    private readonly List<string> _info = [];
    private readonly List<string> _debug = [];
    private readonly List<string> _warnings = [];

    /// <summary>
    /// Every message passed through Log goes to the error list whatever its level, so it makes
    /// HasErrors true.
    /// </summary>
    public void Log(LogLevel level, string message) => _errors.Add(message);

    public void Info(string message) => _info.Add(message);

    /// <summary>
    /// The format arguments are not applied and the raw message is stored; the other params
    /// overloads behave the same way.
    /// </summary>
    public void Info(string message, params object[] args) => Info(message);

    public void Debug(string message) => _debug.Add(message);

    public void Debug(string message, params object[] args) => Debug(message);

    public void Warn(string message) => _warnings.Add(message);

    public void Warn(string message, params object[] args) => Warn(message);

    public void Error(string message) => _errors.Add(message);

    public void Error(string message, params object[] args) => Error(message);

    public bool HasErrors => _errors.Any();

    /// <summary>
    /// Each error is followed by an empty line, so the messages stand apart in the exception text.
    /// </summary>
    public string BuildErrorDetails()
    {
        var builder = new StringBuilder();
        _errors.ForEach(m =>
        {
            builder.AppendLine(m);
            builder.AppendLine();
        });
        return builder.ToString();
    }
}

public class LessCssParseException(string message) : Exception(message);

public static class LessCssParser
{
    public static string CompileLess(this string less,
                                     Dictionary<string, string> variableDefinitions,
                                     string resourceName = null) =>
        GetLessDefinitions(variableDefinitions).Append(less).ToString().CompileLess(resourceName);

    private static StringBuilder GetLessDefinitions(Dictionary<string, string> variableDefinitions)
    {
        var lessDefinitions = new StringBuilder();
        variableDefinitions.Keys.ForEach(key =>
        {
            var value = CleanVariable(variableDefinitions[key]);
            // For the pair accent and red this yields @accent:red; while an empty value becomes
            // ~"", the escaped empty LESS string.
            var lessDefinition = $"@{key}:{value};";
            lessDefinitions.AppendLine(lessDefinition);
        });
        return lessDefinitions;
    }

    private static string CleanVariable(string value) => value.NullIfEmpty() ?? "~\"\"";

    public static string CompileLess(this string less, string resourceName = null)
    {
        var logger = new LessCssLogger();

        var lessParser = new Parser();
        lessParser.Importer = new NullImporter();
        var lessEngine =
            new LessEngine(lessParser, logger, false, false, true, false, false,
                           new[] { new GenericPluginConfigurator<LessPlugins>() });
        var css = lessEngine.TransformToCss(less, null);

        if (logger.HasErrors)
        {
            // A null resourceName shows as '' in the message.
            throw new LessCssParseException($"Parsing less failed for resource '{resourceName}' with the following errors: {logger.BuildErrorDetails()}");
        }

        return RemoveBlanks(css);
    }

    /// <summary>
    /// Matches a whole line ending in a colon, optional whitespace and a semicolon, such as "color:
    /// ;", which an empty variable leaves behind; Multiline makes ^ and $ apply per line.
    /// </summary>
    private static readonly Regex BlankRulePattern =
        new(@"^.*:\s*;$", RegexOptions.Multiline | RegexOptions.Compiled);

    private static string RemoveBlanks(string css) => BlankRulePattern.Replace(css, string.Empty);

    private class NullImporter : Importer
    {
        public override ImportAction Import(Import import) => ImportAction.ImportNothing;
    }
}
