/*
 * Records that a single member has been expanded on an axis. Expand rewrites a set list so that
 * each set whose dimensionality includes the member's hierarchy is drilled down on that member. If
 * the set is already a drill-down-member template for that hierarchy, the member is added to the
 * template's existing member list instead of nesting a second template. This way, repeated member
 * expansions on one hierarchy share a single template. The member queries compare hierarchy and
 * level number, and the descendant test asks the cube definition. The parameterless constructor
 * and SerializedMember exist for XML serialization.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Resources.CellSets.ExpandCollapses;
using GarmeFen.Resources.MissingMembers.RemappableSchemaObjects;
using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public class ExpandedMember : IExpansion
    {
        IPelvazoMember _member;

        public ExpandedMember(IPelvazoMember member)
        {
            _member = member;
        }

        public IUniqueNameCubeObject UniqueNameCubeObject => _member;

        public int LevelNumber => _member.LNum;

        public string Hierarchy => _member.Hierarchy;

        public IRemappableSchemaObject GetSchemaObject(List<IExpansion> collection, SchemaObjectUsages usage)
            => new RemappablePelvazoMember(_member, new ExpansionCollectionReplacer(collection), usage);

        public SerializableUnknownType<IPelvazoMember> SerializedMember
        {
            [ForXmlSerializationOnly] get => new SerializableUnknownType<IPelvazoMember>(_member);
            [ForXmlSerializationOnly] set => _member = value.Value;
        }

        [ForXmlSerializationOnly]
        public ExpandedMember() { }

        /// <summary>
        /// True for the member itself, or for any member that the cube definition reports as having
        /// ascendantUniqueName as an ascendant.
        /// </summary>
        public bool IsMemberOrDescendant(string ascendantUniqueName, ICubeDefinition cubeDefinition) =>
            _member.UniqueName == ascendantUniqueName || cubeDefinition.IsAscendant(ascendantUniqueName, _member.UniqueName);

        public bool MatchesHierarchy(string hierarchy) =>
            _member.Hierarchy == hierarchy;

        public bool IsSameOrLowerThan(IPelvazoLevel parentLevel) =>
            parentLevel.HierarchyUniqueName == _member.Hierarchy && parentLevel.LevelNumber <= _member.LNum;

        public bool IsAtLevel(IPelvazoLevel level) =>
            level.HierarchyUniqueName == _member.Hierarchy && level.LevelNumber == _member.LNum;

        public SetList Expand(SetList sets)
        {
            return new SetList(WrapSetsInDrillDownTemplate(sets));
        }

        IEnumerable<ISet> WrapSetsInDrillDownTemplate(SetList sets) =>
            sets.Sets.Select(set => set.Dimensionality.Contains(Hierarchy) ? ExpandedSet(set) : set);

        ISet ExpandedSet(ISet set)
        {
            var expandedMember = new Member(_member.UniqueName, Hierarchy);

            // AddToExistingExpansion returns null when the set is not a reusable template, and in
            // that case the ?? builds a new template.
            return AddToExistingExpansion(set, expandedMember) ?? NewExpandTemplate(set, expandedMember);
        }

        ISet AddToExistingExpansion(ISet set, Member expandedMember)
        {
            if (set.IsSystemTemplate(SystemResources.DrillDownMember))
            {
                var template = (SetTemplateInstance)set;
                // The cast assumes the template's "@Set2" value is a SetList. NewExpandTemplate
                // passes the member list as the second argument.
                var setList = (SetList)template.GetInstanceValue("@Set2");

                // Single throws if that set list spans no hierarchies or more than one.
                if (setList.Dimensionality.Single() == Hierarchy)
                {
                    // This mutates the existing template in place, and the same template object is
                    // returned.
                    setList.Sets.Add(expandedMember.ToSet());
                    return template;
                }
            }

            return null;
        }

        static ISet NewExpandTemplate(ISet set, Member expandedMember) =>
            SystemTemplate.DrillDownMember(new SetList(set), new SetList(expandedMember.ToSet()));

        public void ReplaceCubeObject(IUniqueNameCubeObject oldObject, IUniqueNameCubeObject newObject)
        {
            if (oldObject.Equals(_member))
                _member = (IPelvazoMember) newObject;
        }

        public int CompareTo(IExpansion other)
        {
            var result = string.Compare(Hierarchy, other.Hierarchy, System.StringComparison.Ordinal);

            if (result == 0)
                result = LevelNumber.CompareTo(other.LevelNumber);

            // Mirror of ExpandedLevel.CompareTo: at an equal hierarchy and level, a member
            // expansion sorts after a level expansion.
            if (result == 0)
                return (other is ExpandedLevel) ? 1 : 0;
            
            return result;
        }
    }
}
