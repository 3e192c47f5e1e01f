/*
 * Selects resources whose type is one of the given names and whose SchemaVersion attribute is
 * missing or differs from the version paired with that name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core.Persistence.SearchFilters;

public class ResourceUpgradeFilter : SearchFilterBase
{
  private readonly IEnumerable<Tuple<string, Version>> _resourceTypes;

  public ResourceUpgradeFilter(IEnumerable<Tuple<string, Version>> resourceTypes) =>
    _resourceTypes = resourceTypes.None()
      ? throw new ArgumentException("No resource types specified", nameof(resourceTypes))
      : resourceTypes;

  /// <summary>
  /// Each pair uses two placeholders: pair i takes {2i} for its type and {2i+1} for its version, so
  /// the second pair uses {2} and {3}, matching how Parameters flattens the pairs.
  /// </summary>
  protected override string XQuery =>
    $"/r:SearchMetadata/r:Properties[{_resourceTypes.Select((_, i) => $"@ResourceType = {{{i * 2}}} and (not(@SchemaVersion) or @SchemaVersion != {{{i * 2 + 1}}})").Join(" or ")}]";

  protected override IEnumerable<object> Parameters =>
    _resourceTypes.SelectMany(t => new object[] { t.Item1, t.Item2.ToString() });
}
