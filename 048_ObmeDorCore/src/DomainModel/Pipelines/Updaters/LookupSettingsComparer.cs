using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

[SingleInstance(As = new[] { typeof(ILookupSettingsComparer) })]
internal class LookupSettingsComparer : ILookupSettingsComparer
{
  public bool AreEquivalent(IHydratedLookupSettings left, IHydratedLookupSettings right)
  {
    // Paths of different length are never equivalent, which also keeps the indexed access below in
    // range.
    if (left.LookupPath.Count != right.LookupPath.Count)
    {
      return false;
    }

    // Relationships are compared position by position, so the same relationships in a different
    // order are not equivalent.
    if (left.LookupPath.Where((t, i) => t.RelationshipReference.RelationshipId
        != right.LookupPath[i].RelationshipReference.RelationshipId)
       .Any())
    {
      return false;
    }

    // The column references may be differently formatted, but still be the same,
    // for instance, `[Title]` vs just `Title`, or whatever is after the pipeline id
    // We should resolve the column id and compare the columns themselves
    return GetLookupColumnId(left) == GetLookupColumnId(right);
  }

  private static ColumnId GetLookupColumnId(IHydratedLookupSettings lookupSettings)
  {
    var lookupPipeline = lookupSettings.LookupPipelineReference();

    // ResolveLatestLookupColumnId may not find the column in the referenced pipeline,
    // if so, we just want to fallback and return the column Id that is referenced
    var columnId = ResolveLatestLookupColumnId(lookupSettings, lookupPipeline);

    // When the lookup pipeline is absent or the column does not resolve, the raw referenced id is
    // compared instead.
    return columnId ?? lookupSettings.LookupColumn.ColumnId;
  }

  private static ColumnId? ResolveLatestLookupColumnId(IHydratedLookupSettings lookupSettings,
    IPipelineReference? lookupPipeline)
  {
    return lookupPipeline
      .Safe(p => lookupSettings.LookupColumn.Resolve(p.Resolve().Schema))
      ?.Id;
  }
}
