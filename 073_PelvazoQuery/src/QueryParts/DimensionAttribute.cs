using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Query.CubeModel;
using Pelvazo.Serialization;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// CubeObject Attribute
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Dimension Attribute: {UniqueName,nq}")]
    [PreviousTypeName("Pelvazo.Olap.Query.DimensionAttribute, GarmeFen.Resources")]
    public class DimensionAttribute : Hierarchy, IColumn
    {
        [ForXmlSerializationOnly]
        public DimensionAttribute() { }

        /// <summary>
        /// Starts with an empty caption object so that UpdateName can assign its Value without a
        /// null check.
        /// </summary>
        public DimensionAttribute(string uniqueName, bool drillthroughColumn) : base(uniqueName)
        {
            CubeObjectCaption = new LocalizableString();
            IsDrillthroughColumn = drillthroughColumn;
        }

        public DimensionAttribute(string uniqueName) : this(uniqueName, false) { }

        public override T Accept<T>(IQueryPartVisitor<T> visitor)
        {
            // Query visitors treat an attribute as a plain hierarchy; only schema visitors see it
            // as a dimension attribute.
            return visitor.Hierarchy(this);
        }

        public override T Accept<T>(ISchemaPartVisitor<T> visitor)
        {
            return visitor.DimensionAttribute(this);
        }

        /// <summary>
        /// Represents a column that should pulled at the lowest level across all crossjoins
        /// Typically returns a row count and is rendered in a subsequent query separate from the main query.
        /// </summary>
	    [XmlElement("DrillthroughColumn")]
        public bool IsDrillthroughColumn { get; set; }

        public override bool IsCubeConcept
        {
            get
            {
                return true;
            }
        }

        public override List<string> Dimensionality
        {
            get
            {
                // A drillthrough column reports measures-only dimensionality, so it does not add
                // the attribute's own hierarchy to the axis.
                if (IsDrillthroughColumn)
                {
                    return new List<string>{"[Measures]"};
                }

                return base.Dimensionality;
            }
        }

        /// <summary>
        /// Updates the attribute's name to reflect the name of the current cube object, if it exists
        /// </summary>
        /// <param name="cubeDef">The cube schema which contains the current schema</param>
        public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts = null)
        {
            var hierarchy = cubeDef.GetHierarchy(UniqueName);
            // Leaves the caption unchanged when the cube no longer holds this hierarchy.
            if (hierarchy != null)
            {
                CubeObjectCaption.Value = BuildCaption(cubeDef, hierarchy);
            }
        }

        private static string BuildCaption(ICubeDefinition cubeDef, IPelvazoHierarchy hierarchy)
        {
            if (!hierarchy.IsHidden)
            {
                return hierarchy.Caption;
            }
            // A hidden hierarchy gets its dimension caption as a prefix. If the dimension is
            // missing, the null concatenates as empty, giving a leading space, e.g. " Year".
            return cubeDef.GetDimension(hierarchy.DimensionUniqueName)?.Caption + " " + hierarchy.Caption;
        }
    }
}
