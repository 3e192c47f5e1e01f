/*
 * Finds the members that supply time context for a drillthrough by walking nested filter layers.
 * GetTimeContextProvidingMembers checks one layer at a time. From axes and filters it gathers
 * fixed time members, following references into other layers, and from slicers it gathers
 * current-time members. The first layer that produces anything wins. A part qualifies only if it
 * lies on the matching time hierarchy and does not itself need time context, and the all member is
 * skipped. The cube definition supplies all-member names and says which hierarchies are time
 * hierarchies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
  class AxisAndFilterTimeContextHelper
  {
    private ICubeDefinition _cubeDefinition;
    private readonly QueryPartReferenceFollower _referenceFollower;

    public AxisAndFilterTimeContextHelper(ICubeDefinition cubeDefinition)
    {
      _cubeDefinition = cubeDefinition;
      _referenceFollower = new QueryPartReferenceFollower();
    }

    public List<IMember> GetTimeContextProvidingMembers(Hierarchy? timeContextFieldHierarchy, IReadOnlyCollection<SetList> filterLayers)
    {
      // Layers are searched from the last in the collection to the first: with layers [A, B, C], C
      // is tried first, and A is tried only if B and C yield nothing.
      var filterLayersFromBottomUp = filterLayers.Reverse();

      var timeMembersFoundSoFar = new List<IMember>();
      foreach (var filterLayer in filterLayersFromBottomUp)
      {
        // The full layer collection is passed as the reference roots, so a reference in this layer
        // can resolve to a part held in any layer.
        timeMembersFoundSoFar.AddRange(GetContextProvidingMembersFromAxisOrFilter(filterLayer, timeContextFieldHierarchy, filterLayers));
        timeMembersFoundSoFar.AddRange(GetContextProvidingMembersFromSlicers(filterLayer, timeContextFieldHierarchy));

        // Stopping at the first non-empty layer means members from different layers are never
        // mixed; if no layer yields any, the returned list is empty.
        if (timeMembersFoundSoFar.Any())
          break;
      }

      return timeMembersFoundSoFar;
    }

    public List<IMember> GetContextProvidingMembersFromAxisOrFilter(IQueryPart axisOrFilter, Hierarchy? timeContextFieldHierarchy,
      IReadOnlyCollection<IQueryPart> rootPartsForReferences)
    {
      var contextMembersForCurrentLayer = new List<IMember>();

      // The traversal is given !CanHoldContext as its last predicate, so how it treats each part
      // depends on whether that part is one of the containers CanHoldContext lists.
      axisOrFilter.RecurseOnQueryPart(null, null, qp =>
      {
        // A part that refers to another set list or measure is replaced by a recursive search of
        // the target against the same roots, so the target's time members count as if they were
        // written inline.
        var referencedSetListOrMeasure = _referenceFollower.FollowReference(qp, rootPartsForReferences);

        if (referencedSetListOrMeasure != null)
          contextMembersForCurrentLayer.AddRange(
            GetContextProvidingMembersFromAxisOrFilter(referencedSetListOrMeasure, timeContextFieldHierarchy, rootPartsForReferences));
        else if (MatchesTimeContextHierarchy(qp, timeContextFieldHierarchy) && !qp.IsCurrentTimeMember())
        {
          // Current-time members were excluded above because the slicer search collects them. Here
          // only member templates free of time context and plain members other than the all member
          // are kept.
          if (IsMemberTemplateThatDoesntItselfRequireContext(qp) || IsMemberButNotAllMember(qp))
            contextMembersForCurrentLayer.Add((IMember)qp);
        }
      }, null, qp => !CanHoldContext(qp));
      return contextMembersForCurrentLayer;
    }

    private static bool IsMemberTemplateThatDoesntItselfRequireContext(IQueryPart queryPart)
    {
      if (queryPart is MemberTemplateInstance)
      {
        if (RequiresTimeContext(queryPart))
          return false;
        // A template qualifies only if neither it nor any part beneath it is a ContextPeriod
        // template or requires time context; one such nested part disqualifies the whole template.
        return queryPart.RecurseOnQueryPart(RequiresTimeContext).None();
      }
      return false;
    }

    private static bool RequiresTimeContext(IQueryPart queryPart) => queryPart.IsSystemTemplate(SystemResources.ContextPeriod) || queryPart.RequiresTimeContext();

    private bool IsMemberButNotAllMember(IQueryPart qp)
    {
      var member = qp as Member;
      // Single expects the member to span exactly one hierarchy. The all member of that hierarchy
      // is rejected, so only a specific member counts.
      return member != null && member.UniqueName != _cubeDefinition.GetAllMemberUniqueName(member.Dimensionality.Single());
    }

    private List<IMember> GetContextProvidingMembersFromSlicers(SetList originalFilterLayer, Hierarchy? timeContextFieldHierarchy)
    {
      // Only current-time members on the matching hierarchy are returned; the cast assumes every
      // such part is an IMember.
      return originalFilterLayer.RecurseOnQueryPart(predicate: qp => qp.IsCurrentTimeMember() && MatchesTimeContextHierarchy(qp, timeContextFieldHierarchy)).Cast<IMember>().ToList();
    }

    private bool MatchesTimeContextHierarchy(IQueryPart queryPart, Hierarchy? timeContextFieldHierarchy)
    {
      // With an explicit field hierarchy, the part's single hierarchy, as given by
      // SingleOrDefaultIfMore, must equal the field's. Without one, any part on exactly one
      // hierarchy that the cube marks as time matches.
      if (timeContextFieldHierarchy != null)
        return queryPart.Dimensionality.SingleOrDefaultIfMore() == timeContextFieldHierarchy.Dimensionality.Single();
      else
        return queryPart.Dimensionality.IsSingular() && _cubeDefinition.IsTimeHierarchy(queryPart.Dimensionality.Single());
    }

    private static bool CanHoldContext(IQueryPart qp)
    {
      bool b = qp is SetList || qp is Axis || qp is SetComponentContainerSet || qp is IFormulaContainer
        || qp.IsSystemTemplate(SystemResources.CustomFormula) || qp.IsSystemTemplate(SystemResources.CustomSet)
        || qp.IsSystemTemplate(SystemResources.SubCubeFilter) || qp.IsSystemTemplate(SystemResources.FormulaConversion);

      // A container with a StaticSet template applied is not treated as able to hold context, even
      // when its type or template is listed above.
      return b && DoesntHaveStaticSetApplied(qp);
    }

    private static bool DoesntHaveStaticSetApplied(IQueryPart qp)
    {
      var templateAugmentable = qp as ITemplateAugmentable;
      // Parts that cannot carry templates count as having no static set.
      return !(qp is ITemplateAugmentable) || templateAugmentable.TemplateInstances.None(t => t.IsSystemTemplate(SystemResources.StaticSet));
    }
  }
}
