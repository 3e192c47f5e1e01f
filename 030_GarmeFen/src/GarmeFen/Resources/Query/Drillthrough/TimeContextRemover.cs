/*
 * Strips listed query parts, identified by Guid, out of a tree of filter set lists. RemoveContext
 * walks every filter and runs a post-traversal step on each part. That step removes matching
 * formula components, removes member sets whose member is listed, and then drops custom formulas
 * left with an empty inner formula. The lists are edited in place, so the caller's filters
 * themselves change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Resources.Dashboards;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
  static class TimeContextRemover
  {
    public static void RemoveContext(IEnumerable<SetList> filters, List<Guid> queryPartsToBeRemoved)
    {
      filters.RecurseOnQueryParts(null, null, null, postTraverseProcess: (qp, cr) => RemoveContext(qp, queryPartsToBeRemoved), null);
    }

    private static bool RemoveContext(IQueryPart queryPart, List<Guid> queryPartsToBeRemoved)
    {
      RemoveContextFromFormulaContainer(queryPart, queryPartsToBeRemoved);
      RemoveContextFromSetList(queryPart, queryPartsToBeRemoved);
      RemoveEmptyCustomFormulas(queryPart);

      return false;
    }

    private static void RemoveContextFromFormulaContainer(IQueryPart queryPart, List<Guid> queryPartsToBeRemoved)
    {
      (queryPart as IFormulaContainer)?.Formula.Components.RemoveAll(fc => queryPartsToBeRemoved.Contains(fc.Guid));
    }

    private static void RemoveEmptyCustomFormulas(IQueryPart queryPart)
    {
      (queryPart as IFormulaContainer)?.Formula.Components.RemoveAll(qp =>
      {
        // A component is dropped only when it is a custom formula whose default value is a formula
        // container with no components. A custom formula without such a container is kept, and so
        // is every other component.
        if (qp.IsSystemTemplate(SystemResources.CustomFormula))
        {
          var formulaContainer = (qp as NumericTemplateInstance)?.DefaultFieldInstanceValue as IFormulaContainer;
          if (formulaContainer == null)
            return false;

          return formulaContainer.Formula.Components.None();
        }

        return false;
      });
    }

    private static void RemoveContextFromSetList(IQueryPart queryPart, List<Guid> queryPartsToBeRemoved)
    {
      (queryPart as SetList)?.Sets.RemoveAll(s =>
      {
        var setComponentContainerSet = s as SetComponentContainerSet;
        // Only sets that wrap a member are candidates, and such a set is removed when its member's
        // Guid is in the list; every other kind of set is left alone.
        if (!(s is SetComponentContainerSet))
          return false;

        return setComponentContainerSet.Member.Value.IsQueryPartToBeRemoved(queryPartsToBeRemoved);
      });
    }

    private static bool IsQueryPartToBeRemoved(this IQueryPart queryPart, List<Guid> queryPartsToBeRemoved)
    {
      return queryPartsToBeRemoved.Contains(queryPart.Guid);
    }
  }
}
