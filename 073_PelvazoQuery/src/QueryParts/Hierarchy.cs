/*
 * Represents a cube hierarchy, identified by its unique name, as a set component and schema part.
 * Its dimensionality is the hierarchy itself. It also counts as current-member dimensionality when
 * an attached template instance uses a usable, non-dimensional expression template.
 * CubeSchemaQueryPartExtensions supplies the caption fallback shared with Level and the helpers
 * that copy caption and description from the matching cube object.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Query.CubeModel;
using Pelvazo.Utilities;

namespace Pelvazo.Query.QueryParts
{
    using System;
    using System.Diagnostics;
    using Pelvazo.Serialization;

    [Serializable]
    [DebuggerDisplay("Hierarchy: {UniqueName,nq}")]
    [PreviousTypeName("Pelvazo.Olap.Query.Hierarchy, GarmeFen.Resources")]
    public class Hierarchy : SetComponentBase, IHierarchy, IMember
    {
        public string UniqueName { get; set; }

        /// <summary>
        /// Force hierarchies to use the CubeObjectCaption if available
        /// </summary>
        public override bool IsCubeConcept { get { return true; } }

        public override List<string> Dimensionality
        {
            get { return new List<string> {UniqueName}; }
        }

        /// <summary>
        /// Builds a new list on each read. It holds UniqueName if some template instance is an
        /// ExpressionTemplateInstance whose resource is usable and marked NonDimensional, and is
        /// empty otherwise.
        /// </summary>
        public override List<string> CurrentMemberDimensionality
        {
            get
            {
                var h = new List<string>();
                if (this.TemplateInstances.Any(ti => ti.IfIs<ExpressionTemplateInstance>(exp =>
                    exp.TemplateResource.IsUsable && exp.TemplateResource.ResourceForWrite.NonDimensional)))
                    h.Add(UniqueName);
                return h;
            }
        }

        public override bool MustExecuteForDimensionality
        {
            get { return false; }
        }

        public bool AdomdInvisible { get; set; }

        private SerializableUnknownTypeList<TypedTemplateInstance> _templateInstances = new SerializableUnknownTypeList<TypedTemplateInstance>();

        public SerializableUnknownTypeList<TypedTemplateInstance> TemplateInstances
        {
            get { return _templateInstances; }

            // A null from deserialization is replaced by an empty list, so TemplateInstances can
            // be enumerated without a null check.
            [ForXmlSerializationOnly]
            set { _templateInstances = value ?? new SerializableUnknownTypeList<TypedTemplateInstance>(); }
        }

        public Hierarchy()
        {
        }

        public Hierarchy(string uniqueName)
            : this()
        {
            UniqueName = uniqueName;
        }

        public override T Accept<T>(IQueryPartVisitor<T> visitor)
        {
            return visitor.Hierarchy(this);
        }

        public override string Caption {
            get { return this.GetSchemaPartCaption(); }
        }

        public LocalizableString CubeObjectCaption { get; set; }

        public virtual T Accept<T>(ISchemaPartVisitor<T> visitor)
        {
            return visitor.Hierarchy(this);
        }

        /// <summary>
        /// A blank CubeObjectCaption is first seeded with the name trimmed from UniqueName. That
        /// gives UpdateCaptionFromCubeObject an object whose Value it can overwrite, and if the
        /// cube has no such hierarchy the seeded text remains.
        /// </summary>
        public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
        {
            if (this.CubeObjectCaption.IsNullOrEmpty())
                this.CubeObjectCaption = new LocalizableString(UniqueNameHelper.TrimToName(UniqueName));

            this.UpdateCaptionFromCubeObject(cubeDef.GetHierarchy(this.UniqueName));
        }

        /// <summary>
        /// Same order for the description: seed it from the trimmed unique name, then overwrite it
        /// from the cube hierarchy if one is found.
        /// </summary>
        public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
        {
            if (this.Description.IsNullOrEmpty())
                this.Description = new LocalizableString(UniqueNameHelper.TrimToName(UniqueName));

            this.UpdateDescriptionFromCubeObject(cubeDef.GetHierarchy(this.UniqueName));
        }
    }

    public static class CubeSchemaQueryPartExtensions
    {
        /// <summary>
        /// Tries in order: Name, unless it is empty or equals the Untitled label; then a non-empty
        /// CubeObjectCaption; then the trimmed UniqueName. An untitled part with no cube caption
        /// therefore falls through to the name trimmed from its unique name.
        /// </summary>
        public static string GetSchemaPartCaption<T>(this T queryPart) where T : ISchemaPart, IHasAUniqueName
        {
            return queryPart.Name.NullIfEmptyOrEquals(QueryPartText.Label_Untitled)?.Value
                   ?? queryPart.CubeObjectCaption.NullIfEmpty()?.Value
                   ?? UniqueNameHelper.TrimToName(queryPart.UniqueName);
        }

        /// <summary>
        /// Writes into the existing CubeObjectCaption's Value, so the caption must already be
        /// non-null. A null cube object leaves it unchanged.
        /// </summary>
        public static void UpdateCaptionFromCubeObject(
            this ISchemaPart queryPart,
            ICubeObject cubeObject)
        {
            if (cubeObject != null)
            {
                queryPart.CubeObjectCaption.Value = cubeObject.Caption;
            }
        }

        /// <summary>
        /// Writes into the existing Description's Value; callers seed a blank description first. A
        /// null cube object leaves it unchanged.
        /// </summary>
        public static void UpdateDescriptionFromCubeObject(
            this ISchemaPart queryPart,
            ICubeObject cubeObject)
        {
            if (cubeObject != null)
            {
                queryPart.Description.Value = cubeObject.Description;
            }
        }
    }
}
