/*
 * Describes a cube perspective by id and caption, and by the measure groups, measures, named sets,
 * dimensions and hierarchies it hides.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Localization;
using Pelvazo.Query.CubeModel;
using GarmeFen.Core.Localization;

namespace Pelvazo.Query.Connections
{
    public interface IPerspective
    {
        /// <summary>
        /// Uniquely identifies the perspective
        /// </summary>
        Guid Id { get; }

        LocalizableString Caption { get; }
        /// <summary>
        /// Held as sets, so each hidden object appears at most once.
        /// </summary>
        ISet<IPelvazoMeasureGroup> HiddenMeasureGroups { get; }
        ISet<IPelvazoMeasure> HiddenMeasures { get; }
        ISet<IPelvazoNamedSet> HiddenNamedSets { get; }
        ISet<IPelvazoDimension> HiddenDimensions { get; }
        ISet<IPelvazoHierarchy> HiddenHierarchies { get; }
    }
}
