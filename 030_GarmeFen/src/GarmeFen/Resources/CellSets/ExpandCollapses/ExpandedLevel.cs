/*
 * Records that a whole hierarchy level has been expanded on an axis. Expand rewrites a set list by
 * wrapping each set whose dimensionality includes the level's hierarchy in a drill-down-level
 * system template, and leaves every other set untouched. The level queries compare the hierarchy
 * unique name and level number. CompareTo orders expansions by hierarchy, ordinally, and then by
 * level number. At an equal position, a level expansion sorts before a member expansion, mirroring
 * ExpandedMember.CompareTo. The parameterless constructor and SerializedLevel are there only for
 * XML serialization.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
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
    public class ExpandedLevel : IExpansion
    {
        IPelvazoLevel _level;

        public IUniqueNameCubeObject UniqueNameCubeObject => _level;

        public int LevelNumber => _level.LevelNumber;
        public string Hierarchy => _level.HierarchyUniqueName;

        /// <summary>
        /// Swaps the stored level only when the old object equals it. Every other replacement is
        /// ignored, so a shared replacer can be applied to every expansion.
        /// </summary>
        public void ReplaceCubeObject(IUniqueNameCubeObject oldObject, IUniqueNameCubeObject newObject)
        {
            if (oldObject.Equals(_level))
                _level = (IPelvazoLevel)newObject;
        }

        public IRemappableSchemaObject GetSchemaObject(List<IExpansion> collection, SchemaObjectUsages usage)
            => new RemappablePelvazoLevel(_level, new ExpansionCollectionReplacer(collection), usage);

        public SerializableUnknownType<IPelvazoLevel> SerializedLevel
        {
            [ForXmlSerializationOnly] get => new SerializableUnknownType<IPelvazoLevel>(_level);
            [ForXmlSerializationOnly] set => _level = value.Value;
        }

        [ForXmlSerializationOnly]
        public ExpandedLevel() { }

        /// <summary>
        /// A level expansion is never treated as a member or as a descendant of one.
        /// </summary>
        public bool IsMemberOrDescendant(string ascendantUniqueName, ICubeDefinition cubeDefinition)
        {
            return false;
        }

        public bool MatchesHierarchy(string hierarchy) =>
            _level.HierarchyUniqueName == hierarchy;

        /// <summary>
        /// "Lower" means a level number at least as high as the parent's, within the same
        /// hierarchy. For a parent at level 1, this expansion at level 2 gives true, and at level 0
        /// gives false.
        /// </summary>
        public bool IsSameOrLowerThan(IPelvazoLevel parentLevel) =>
            parentLevel.HierarchyUniqueName == _level.HierarchyUniqueName && parentLevel.LevelNumber <= _level.LevelNumber;

        public bool IsAtLevel(IPelvazoLevel level) => 
            level.HierarchyUniqueName == _level.HierarchyUniqueName && level.LevelNumber == _level.LevelNumber;

        public ExpandedLevel(IPelvazoLevel level)
        {
            _level = level;
        }

        public SetList Expand(SetList sets)
        {
            // The Level query part is built from the level's unique name and its hierarchy. The
            // template below uses that hierarchy to decide which sets to wrap.
            var level = new Level(_level.UniqueName, Hierarchy);
            return new SetList(WrapSetsInDrillDownTemplate(sets, level));
        }

        static IEnumerable<ISet> WrapSetsInDrillDownTemplate(SetList sets, Level level) =>
            sets.Sets.Select(set => set.Dimensionality.Contains(level.Hierarchy) ? SystemTemplate.DrillDownLevel(new SetList(set), level) : set);

        public int CompareTo(IExpansion other)
        {
            var result = string.Compare(Hierarchy, other.Hierarchy, System.StringComparison.Ordinal);

            if (result == 0)
                result = LevelNumber.CompareTo(other.LevelNumber);

            // Same hierarchy and same level number: against an ExpandedMember this returns -1, so
            // level expansions come first. Against another level it returns 0.
            if (result == 0)
                return (other is ExpandedMember) ? -1 : 0;
            
            return result;
        }
    }
}
