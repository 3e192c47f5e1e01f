/*
 * Base for filters described by an XQuery template with {n} placeholders plus a parameter list.
 * For SQL the template is wrapped in an exist() check on the SearchMetadata column, with
 * parameters referenced through sql:variable and appended to a shared query parameter list. In
 * memory the same template is run as XPath on an XElement, with parameters inlined as quoted
 * literals and lower-case() rewritten. Equality and hashing use the concrete type, the template
 * and the parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using GarmeFen.Core.Resources;
using Pelvazo.Caching;
using Pelvazo.Text;

namespace GarmeFen.Core.Persistence.SearchFilters;

public abstract class SearchFilterBase : ISearchFilter
{
  /// <summary>
  ///   A prefix for the root node of this resource that indicates the <see cref="ResourceProperties" /> should be selected.
  /// </summary>
  protected static readonly string ResourcePropertiesNode = $"/r:{Resource.SearchMetadataRoot}/r:Properties";

  /// <summary>
  /// The non-greedy group stops at the first closing parenthesis, so an argument that itself
  /// contains parentheses is cut short.
  /// </summary>
  private static readonly Regex XQueryLowerCaseFunction = new("lower-case\\((?'arg'.*?)\\)", RegexOptions.Compiled | RegexOptions.IgnoreCase);

  protected abstract string XQuery { get; }
  protected virtual IEnumerable<object> Parameters { get; } = Array.Empty<object>();

  protected virtual IEnumerable<XmlQualifiedName> Namespaces
  {
    get { yield return new XmlQualifiedName("r", "urn:Schemas-Pelvazo-BI-Resource"); }
  }

  public virtual PelvazoCacheDependency? CacheDependency => null;

  /// <summary>
  /// Two filters are equal only if they are of the same concrete type, have the same template, and
  /// have the same parameters in the same order.
  /// </summary>
  public override bool Equals(object obj)
  {
    return obj is SearchFilterBase other && other.GetType() == GetType() &&
           Parameters.SequenceEqual(other.Parameters) && XQuery == other.XQuery;
  }

  /// <summary>
  /// XOR ignores parameter order, and two equal parameters cancel each other out.
  /// </summary>
  public override int GetHashCode() => Parameters.Aggregate(XQuery.GetHashCode(), (current, p) => current ^ p.GetHashCode());

  public override string ToString() => string.Format(XQuery, Parameters.ToArray());

  public string GetSqlFilter(string resourceTableAlias, List<object> queryParameters)
  {
    // Placeholders are numbered after the entries already in the shared list, so several filters,
    // such as both sides of SearchFilterOr, can add their parameters to one list without clashing.
    var parameterOffset = queryParameters.Count;
    queryParameters.AddRange(Parameters);

    // With offset 2 and one parameter, the inner sql:variable("{0}") becomes sql:variable("{2}"),
    // which the caller later resolves against the shared list.
    var parameters = Parameters.Select((_, i) => $"{{{i + parameterOffset}}}").ToArray();

    return string.Format(GetSqlFilter(resourceTableAlias), parameters);
  }

  /// <summary>
  /// Subclasses may override this to return plain SQL with {i} placeholders instead of an XQuery
  /// check.
  /// </summary>
  protected virtual string GetSqlFilter(string resourceTableAlias) => GetXQueryFilter(resourceTableAlias);

  private string GetXQueryFilter(string resourceTableAlias)
  {
    var parameters = Parameters.Select((_, i) => "sql:variable(\"{" + i + "}\")").ToArray();
    // The namespace declarations come first and the formatted query last, all joined by semicolons
    // inside exist(), and the whole expression counts as a match when it equals 1.
    return resourceTableAlias + ".SearchMetadata.exist('" +
           Namespaces
             .Select(GetNamespaceExpression)
             .Append(string.Format(XQuery, parameters))
             .Join(";") +
           "') = 1";
  }

  private static string GetNamespaceExpression(XmlQualifiedName ns) => $@"declare namespace {ns.Name} = ""{ns.Namespace}""";

  /// <summary>
  /// A match means the XPath selects at least one element.
  /// </summary>
  public bool ResourceMatchesFilter(XElement searchMetadata) =>
    searchMetadata.XPathSelectElements(GetDotNetXQueryExpression(), CreateNamespaceManager()).Any();

  /// <summary>
  /// By default the properties are ignored and the metadata is always loaded.
  /// </summary>
  public virtual bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
    ResourceMatchesFilter(getSearchMetadata());

  /// <summary>
  /// .NET's XPath has no lower-case(), so the function is replaced by translate(), which maps only
  /// ASCII A to Z.
  /// </summary>
  private string GetDotNetXQueryExpression() =>
    string
      .Format(XQuery, Parameters.Select(GetQuotedParameter).Cast<object>().ToArray())
      .Replace(
        XQueryLowerCaseFunction,
        "translate(${arg}, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')"
      );

  /// <summary>
  /// Booleans are lower-cased so True becomes the string literal "true".
  /// </summary>
  private static string GetQuotedParameter(object parameter) =>
    parameter switch
    {
      bool _ => GetLiteral(parameter.ToString()!.ToLowerInvariant()),
      _      => GetLiteral(parameter.ToString()!)
    };

  /// <summary>
  /// A value containing a double quote is put in single quotes with its own single quotes dropped,
  /// so a"b'c becomes 'a"bc'.
  /// </summary>
  private static string GetLiteral(string value) => value.Contains("\"") ? $"'{value.Replace("'", string.Empty)}'" : $"\"{value}\"";

  private XmlNamespaceManager CreateNamespaceManager()
  {
    var namespaceManager = new XmlNamespaceManager(new NameTable());

    foreach (var ns in Namespaces) namespaceManager.AddNamespace(ns.Name, ns.Namespace);
    return namespaceManager;
  }
}
