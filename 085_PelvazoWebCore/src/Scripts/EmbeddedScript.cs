/*
 * Represents a script stored as an embedded resource in an assembly, identified by its resource
 * name. Content and hash are fetched through the embedded text reader on each access. Dependencies
 * are found by scanning the content for triple-slash reference lines. Equality and hash code use
 * only the resource name, so equal names count as equal even from different assemblies.
 */
using GarmeFen.Core;
using Pelvazo.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Services;

namespace Pelvazo.Web.Core.Scripts
{
  [DebuggerDisplay("Embedded: {Id}")]
  public class EmbeddedScript : IScript
  {
    private const string AssemblyAttribute = "assembly";
    private const string PathAttribute = "path";
    private const string NameAttribute = "name";

    /// <summary>
    /// Matches lines that start with /// &lt;reference ... /&gt; and captures everything between
    /// the tag name and the closing slash as "properties".
    /// </summary>
    private static readonly Regex ScriptReferencePattern = new Regex(@"^///\s*<reference (?'properties'.*)/>", RegexOptions.Multiline | RegexOptions.Compiled);

    private Assembly _assembly;
    private IEmbeddedTextReader _textReader;
    private readonly string _resourceName;

    public EmbeddedScript(string resourceName, Assembly assembly, IEmbeddedTextReader textReader)
    {
      _assembly = assembly;
      _textReader = textReader;
      _resourceName = resourceName;
    }

    public string Id => _resourceName;

    public string Content => _textReader.GetText(_assembly, _resourceName);

    /// <summary>
    /// Each access reads the content again from the text reader and rescans it.
    /// </summary>
    public IEnumerable<string> Dependencies => FindDependencies(Content);

    private IEnumerable<string> FindDependencies(string scriptContents)
    {
      // References that resolve to null because they have neither a path nor a name are dropped.
      return ScriptReferencePattern.Matches(scriptContents)
        .Cast<Match>()
        .Select(match => ResolveReferencePath(match.Groups["properties"].Value))
        .NotNull();
    }

    private string ResolveReferencePath(string propertiesAttributes)
    {
      // Splits on spaces and then on '=', strips quotes and matches keys case-insensitively, so
      // path="lib/a.js" gives path → lib/a.js. A token without '=', a quoted value containing a
      // space, or a repeated key makes this throw.
      var properties = propertiesAttributes.Trim().Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries)
        .Select(prop => prop.Split(new[] {'='})).ToDictionary(prop => prop[0], prop => prop[1].Trim(new[] {'"'}), StringComparer.OrdinalIgnoreCase);

      // A path takes precedence over a name and is converted to a resource name relative to this
      // script's own assembly.
      if (properties.TryGetValue(PathAttribute, out var path))
      {
        return AssemblyResourceHelper.ResourceNameFromPath(_assembly, path);
      }
      if (properties.TryGetValue(NameAttribute, out var name))
      {
        // A name with an assembly attribute is qualified with that assembly, and a bare name is
        // returned unchanged.
        if (properties.TryGetValue(AssemblyAttribute, out var assembly))
        {
          return AssemblyResourceHelper.FullyQualifiedResourceName(name, assembly);
        }
        return name;
      }

      return null;
    }

    public override bool Equals(object obj) => obj.IfIs<EmbeddedScript>(other => this._resourceName == other._resourceName);

    public override int GetHashCode() => _resourceName.GetHashCode();

    public string Hash() => _textReader.Hash(_assembly, _resourceName);
  }
}
