/*
 * Wraps a string-to-string dictionary and exposes that same instance as Text.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource;

[UsedInTypeScript]
public class ClientTextCollectionViewModel(Dictionary<string,string> text)
{
    public Dictionary<string, string> Text { get; } = text;
}
