/*
 * Describes one expanded cube object in a hierarchy at a level number. Expansions compare with one
 * another, so a list of them can be sorted. GetSchemaObject receives that whole list with a usage,
 * so the schema object built for one expansion can take the others into account. Expand maps a
 * SetList to a new SetList, and ReplaceCubeObject swaps one referenced cube object for another.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public interface IExpansion : IComparable<IExpansion>
    {
        IUniqueNameCubeObject UniqueNameCubeObject { get; }
        int LevelNumber { get; }
        string Hierarchy { get; }
        IRemappableSchemaObject GetSchemaObject(List<IExpansion> collection, SchemaObjectUsages usage);

        /// <summary>
        /// The ascendant is given by unique name and is resolved through the cube definition passed
        /// in, not through state held by the expansion.
        /// </summary>
        bool IsMemberOrDescendant(string ascendantUniqueName, ICubeDefinition cubeDefinition);
        bool MatchesHierarchy(string hierarchy);
        bool IsSameOrLowerThan(IPelvazoLevel parentLevel);
        bool IsAtLevel(IPelvazoLevel level);
        SetList Expand(SetList sets);
        void ReplaceCubeObject(IUniqueNameCubeObject oldObject, IUniqueNameCubeObject newObject);
    }
}
