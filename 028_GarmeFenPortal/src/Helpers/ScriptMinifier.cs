/*
 * Minifies JavaScript with the Microsoft Ajax Minifier using one shared, static settings object.
 * The settings crunch local identifiers and remove function expression names. Output is on a
 * single line, with breaks added once a line passes the 2000-character threshold.
 */
using Autofac.AttributeExtensions;
using Microsoft.Ajax.Utilities;

// ReSharper disable once CheckNamespace
namespace GarmeFen.Portal.Helpers;

[SingleInstance]
public class ScriptMinifier
{
    private static readonly CodeSettings Settings = new()
                                                    {
                                                            CollapseToLiteral = true,
                                                            LineBreakThreshold = 2000,
                                                            InlineSafeStrings = true,
                                                            LocalRenaming = LocalRenaming.CrunchAll,
                                                            MacSafariQuirks = true,
                                                            MinifyCode = true,
                                                            OutputMode = OutputMode.SingleLine,
                                                            RemoveFunctionExpressionNames = true
                                                                    };

    /// <summary>
    /// The result is nullable, so callers must handle a null return.
    /// </summary>
    public string? Minify(string script)
    {
        // A fresh Minifier is created on each call, so this single instance keeps no per-call
        // minifier state between calls.
        var minifier = new Minifier();
        return minifier.MinifyJavaScript(script, Settings);
    }
}
