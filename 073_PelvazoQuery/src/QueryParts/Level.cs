/*
 * Represents a cube level, identified by unique name, as a primitive set and schema part. Its
 * parent hierarchy, when given, is kept as the single entry of the inherited Dimensionality list.
 * Caption and description updates follow the same steps as Hierarchy, using the shared extensions
 * and the cube's level lookup.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query.QueryParts
{
    using System;
    using System.Diagnostics;
    using Pelvazo.Serialization;

    [Serializable]
    [DebuggerDisplay("Level: {UniqueName,nq}")]
    [PreviousTypeName("Pelvazo.Olap.Query.Level, GarmeFen.Resources")]
    public class Level : BaseSet, IHasAUniqueName, ISchemaPart, IPrimitiveSet
    {
        public string UniqueName { get; set; }

        /// <summary>
        /// Force levels to use the CubeObjectCaption if available.
        /// </summary>
        public override bool IsCubeConcept { get { return true; } }

        public Level()
        {
        }
        public Level(string uniqueName)
            : this()
        {
            UniqueName = uniqueName;
        }

        /// <summary>
        /// Appends to the Dimensionality list inherited from BaseSet; the Hierarchy property relies
        /// on this being the only entry.
        /// </summary>
        public Level(string uniqueName, string hierarchyUniqueName)  
            : this(uniqueName)
        {
            Dimensionality.Add(hierarchyUniqueName);
        }

        public override T Accept<T>(IQueryPartVisitor<T> visitor)
        {
            return visitor.Level(this);
        }

        public override string Caption
        {
            get { return this.GetSchemaPartCaption(); }
        }


        public LocalizableString CubeObjectCaption { get; set; }

        /// <summary>
        /// SingleOrDefault returns null when no hierarchy was recorded and throws if more than one
        /// entry is present.
        /// </summary>
        public string Hierarchy
        {
            get { return this.Dimensionality.SingleOrDefault(); }
        }

        public T Accept<T>(ISchemaPartVisitor<T> visitor)
        {
            return visitor.Level(this);
        }

        /// <summary>
        /// Seeds a blank CubeObjectCaption from the trimmed unique name before the cube level's
        /// caption, if one is found, overwrites its Value.
        /// </summary>
        public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
        {
            if (this.CubeObjectCaption.IsNullOrEmpty())
                this.CubeObjectCaption = new LocalizableString(UniqueNameHelper.TrimToName(UniqueName));

            this.UpdateCaptionFromCubeObject(cubeDef.GetLevel(this.UniqueName));
         }

        /// <summary>
        /// Unlike Hierarchy, a blank description is seeded with an empty LocalizableString rather
        /// than the trimmed name. A level missing from the cube therefore ends with an empty
        /// description.
        /// </summary>
        public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
        {
            if (this.Description.IsNullOrEmpty())
                this.Description = new LocalizableString();

            this.UpdateDescriptionFromCubeObject(cubeDef.GetLevel(this.UniqueName));
        }
    }
}
