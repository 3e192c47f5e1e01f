using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// Base contract for every node in a query tree.
    /// </summary>
    public interface IQueryPart
    {
        Guid Guid { get; set; }

        /// <summary>
        /// Hierarchy unique names this part covers.
        /// </summary>
        List<string> Dimensionality { get; }

        /// <summary>
        /// Dimensionality found at run time, kept apart from the fixed list.
        /// </summary>
        List<string> DynamicDimensionality { get; }

        List<string> CurrentMemberDimensionality { get; }

        /// <summary>
        /// Only add percolated dimensionality but do not remove components
        /// that have been added (to avoid recursive recalculations).
        /// </summary>
        bool DimensionalityPercolated { get; set; }

        bool IsExecutable { get; }

        bool MustExecuteForDimensionality { get; }
        /// <summary>
        /// Not serialized, so it is null again after the part is deserialized.
        /// </summary>
        [XmlIgnore]
        bool? IsValid { get; set; }

        bool ImplicitlyReferenced { get; set; }

        bool IsSlicerParameter { get; set; }
        /// <summary>
        /// Used only when IsSlicerParameter is true.
        /// </summary>
        Guid SlicerUniqueId { get; set; }
        bool IsCubeConcept { get; }
        bool MissingResources { get; }

        /// <summary>
        /// Double dispatch: each part calls the visitor method for its own type.
        /// </summary>
        T Accept<T>(IQueryPartVisitor<T> visitor);

        LocalizableString Name { get; set; }

        LocalizableString Description { get; set; }

        bool IsRenamable { get; }

        string Caption { get; }

        /// <summary>
        /// Recomputes the name from the cube and the surrounding query parts.
        /// </summary>
        void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts);

        void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts);

        /// <summary>
        /// Additional properties under a low coupling dictionary to reduce x-module impact of extensions.
        /// </summary>
        IDictionary<string, object> ExtendedProperties { get; }
    }
}
