/*
 * Resolves conflicts between set-list filters one hierarchy at a time, removing sets that lose to
 * a higher-precedence filter on the same hierarchy. ApplyFilterPrecedence runs one strategy
 * instance per distinct hierarchy, applying the base class's precedence rules to the filters that
 * touch it. Afterwards it drops filters left with no sets. The overrides at the end give the base
 * class each filter's precedence type, time-context need and visibility group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query
{
    public class SetListFilterPrecedence : FilterPrecedenceStrategy<SetList>
    {
        public static void ApplyFilterPrecedence(List<SetList> filtersSnapshot)
        {
            // For example, filter A on Time and Product plus filter B on Time give the hierarchies
            // Time and Product; Time is resolved between A and B, and Product for A alone.
            var hierarchies = filtersSnapshot.SelectMany(list => list.Dimensionality)
                .Distinct()
                .ToArray();
            
            foreach (var hierarchy in hierarchies)
            {
                var filters = filtersSnapshot.Where(f => f.Dimensionality.Contains(hierarchy)).ToArray();
                new SetListFilterPrecedence(filters, hierarchy).ApplyPrecedence();
            }
            
            // Emptied filters are removed only after every hierarchy has been processed, and the
            // list is changed in place.
            filtersSnapshot.RemoveAll(s => s.Sets.None());
        }

        
        protected SetListFilterPrecedence(IReadOnlyCollection<SetList> allFilters, string hierarchy)
            : base(allFilters, hierarchy)
        {
        }
        
        protected void ApplyPrecedence()
        {
            foreach (var rule in PrecedenceRules)
            {
                var matchingFilter = rule.Find(rule.Condition);
                if (matchingFilter != null)
                    RemoveConflictingSets(matchingFilter, rule);
            }
        }
        
        protected virtual void RemoveConflictingSets(SetList matchingFilter, PrecedenceRule rule)
        {
            var matchingFilterPrecedence = Precedence(matchingFilter);
            // Candidates whose precedence is equal to or greater than the matching filter's lose
            // their sets on this hierarchy, while their sets on other hierarchies stay.
            rule.RemovalCandidates(matchingFilter)
                .Where(f => Precedence(f) >= matchingFilterPrecedence)
                .ForEach(RemoveConflictingSets);
        }
        
        protected void RemoveConflictingSets(SetList filter)
        {
            filter.Sets.RemoveAll(set => set.Dimensionality.Contains(Hierarchy));
        }

        #region Implementation of FilterPrecedenceStrategy<SetList>

        protected override FilterPrecedenceType GetFilterPrecedenceType(SetList f)
        {
            return f.GetFilterPrecedenceType();
        }

        protected override bool RequiresTimeContext(SetList f)
        {
            return f.ContainsTemplateRequiringTimeContext();
        }

        protected override Guid VisibilityGroupId(SetList f)
        {
            return f.GetFilterVisibilityGroupId();
        }

        #endregion
    }
}
