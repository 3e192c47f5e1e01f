/*
 * Exposes a diagnostic's key and value, reading through on every access.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class DiagnosticViewModel(Diagnostic diagnostic)
{
    public string Key => diagnostic.Key;
    public string Value => diagnostic.Value;
}
