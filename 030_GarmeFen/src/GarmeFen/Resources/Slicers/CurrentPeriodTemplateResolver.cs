/*
 * Finds the built-in "current period" template that fits a slice made of query sets, or null when
 * none does. It walks the sets' query parts and reads a time attribute type from each member,
 * level or typed template instance through the cube definition. It keeps the minimum type other
 * than Other and looks up that level on the first hierarchy named in the sets' dimensionality.
 * Levels on attribute hierarchies, and types other than day, week, month, quarter or year, yield
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Slicers
{
    public class CurrentPeriodTemplateResolver
    {
        private readonly ICubeDefinition cubeDefinition;
        public CurrentPeriodTemplateResolver(ICubeDefinition cubeDefinition)
        {
            this.cubeDefinition = cubeDefinition;
        }

        public Guid? CurrentPeriodTemplateId(IReadOnlyCollection<ISet> sliceGroupSets)
        {
            // A null level gives null, and so does a level on an attribute hierarchy. Only other
            // levels reach the type-to-template mapping.
            var lowestLevel = CurrentPeriodLevel(sliceGroupSets);
            return lowestLevel == null
                ? null
                : IsAttributeLevel(lowestLevel)
                    ? (Guid?) null
                    : CurrentPeriodTemplateId(lowestLevel.TimeAttributeType ?? TimeAttributeType.Other);
        }

        private bool IsAttributeLevel(IPelvazoLevel lowestLevel)
        {
            return cubeDefinition.GetHierarchy(lowestLevel.HierarchyUniqueName).HierarchyOrigin ==
                   PelvazoHierarchyOrigin.AttributeHierarchy;
        }

        private IPelvazoLevel CurrentPeriodLevel(IReadOnlyCollection<ISet> sliceGroupSets)
        {
            var hierarchy = Hierarchy(sliceGroupSets);
            var attributeType = LowestLevelAttributeType(sliceGroupSets);

            return Level(hierarchy, attributeType);
        }

        private TimeAttributeType LowestLevelAttributeType(IEnumerable<ISet> sliceGroupSets)
        {
            // Other values are dropped before Min so they never win. DefaultIfEmpty keeps Min from
            // throwing on an empty sequence and returns Other, which makes Level fall back to the
            // hierarchy's first typed level.
            return sliceGroupSets.RecurseOnQueryParts(HasAssociatedAttributeType, HasAssociatedAttributeType)
                .Select(AssociatedTimeAttributeType)
                .Where(t => t != TimeAttributeType.Other)
                .DefaultIfEmpty(TimeAttributeType.Other)
                .Min();
        }

        private static bool HasAssociatedAttributeType(IQueryPart qp)
        {
            // Members and levels always qualify. Template instances qualify only when their
            // resource carries a time type other than Other.
            return qp is Member || qp is Level || qp.IfIs<TypedTemplateInstance>(ti =>
                       ti.TemplateResource.TimeAttributeType != TimeAttributeType.Other);
        }

        private TimeAttributeType AssociatedTimeAttributeType(IQueryPart queryPart)
        {
            // Each kind is tried in turn and the first non-null result wins. A part that is none
            // of the three kinds ends as Other and is later discarded.
            return queryPart.IfIs<Member, TimeAttributeType?>(MemberTimeAttributeType) ??
                   queryPart.IfIs<Level, TimeAttributeType?>(LevelTimeAttributeType) ??
                   queryPart.IfIs<TypedTemplateInstance, TimeAttributeType?>(TemplateInstanceTimeAttributeType) ??
                   TimeAttributeType.Other;
        }

        private TimeAttributeType? MemberTimeAttributeType(Member member)
        {
            return cubeDefinition.GetLevelForMember(cubeDefinition.GetMember(member.UniqueName))
                .Safe(l => l.TimeAttributeType ?? TimeAttributeType.Other);
        }

        private TimeAttributeType? LevelTimeAttributeType(Level level)
        {
            return cubeDefinition.GetLevel(level.UniqueName).Safe(l => l.TimeAttributeType ?? TimeAttributeType.Other);
        }

        private static TimeAttributeType? TemplateInstanceTimeAttributeType(TypedTemplateInstance ti)
        {
            return ti.TemplateResource.TimeAttributeType;
        }

        private static string Hierarchy(IEnumerable<ISet> sliceGroupSets)
        {
            // Only the first dimensionality entry of the first set that has one is used. With no
            // entries at all the result is null.
            return sliceGroupSets.SelectMany(s => s.Dimensionality).FirstOrDefault();
        }

        private IPelvazoLevel Level(string hierarchy, TimeAttributeType timeAttributeType)
        {
            // Other means no concrete type was found, so the first level of the hierarchy with a
            // type other than Other is used instead.
            return timeAttributeType == TimeAttributeType.Other
                ? cubeDefinition.GetLevels(hierarchy).FirstOrDefault(l => l.TimeAttributeType != TimeAttributeType.Other)
                : cubeDefinition.GetLevel(hierarchy, timeAttributeType);
        }

        static Guid? CurrentPeriodTemplateId(TimeAttributeType timeAttributeType)
        {
            // Only the five calendar types map to template ids. Every other value, including
            // Other, gives null.
            switch (timeAttributeType)
            {
                case TimeAttributeType.Days:
                    return SystemResources.CurrentDate;
                case TimeAttributeType.Weeks:
                    return SystemResources.CurrentWeek;
                case TimeAttributeType.Months:
                    return SystemResources.CurrentMonth;
                case TimeAttributeType.Quarters:
                    return SystemResources.CurrentQuarter;
                case TimeAttributeType.Years:
                    return SystemResources.CurrentYear;
                default:
                    return null;
            }
        }
    }
}
