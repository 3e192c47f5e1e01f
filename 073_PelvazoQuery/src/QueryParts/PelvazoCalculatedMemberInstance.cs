/*
 * Places a calculated member resource inside a query by reference. Formula, drillthrough set,
 * display folder and dimensionality are read through CalculatedMemberResource on each access, so
 * the instance follows later edits to the resource. When the reference is missing or unusable,
 * most of these fall back to new empty values. The instance's own Name only overrides the caption,
 * and UpdateName drops it once it matches the resource name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Query.CubeModel;



namespace Pelvazo.Query.QueryParts





{
    [Serializable]
    [DebuggerDisplay("Pelvazo Calc Member: {Caption}")]
    [PreviousTypeName("Pelvazo.Olap.Query.PelvazoCalculatedMemberInstance, GarmeFen.Resources")]
    public class PelvazoCalculatedMemberInstance : SetComponentBase, IFormulaContainer, IInlineableNumeric, IExternalQueryPartContainer, IResourceReferenceQueryPart
    {
        /// <summary>
        /// The constructors write this field directly, so it can be null, while the property setter
        /// turns null into an empty reference. MissingResources and CalculateDimensionality both
        /// test for null.
        /// </summary>
        private ResourceReference<PelvazoCalculatedMember> _calculatedMemberResource;

        public PelvazoCalculatedMemberInstance()
        {
        }

        public PelvazoCalculatedMemberInstance(ResourceReference<PelvazoCalculatedMember> calculatedMemberResource) : this()
        {
            _calculatedMemberResource = calculatedMemberResource;
        }

        public override string Caption
        {
            get
            {
                // Uses the instance's own name first, then the resource's name. The result is null
                // when the own name is empty and the resource or its name is missing.
                return Name.IsNotEmpty() ? Name.Value : CalculatedMemberResource?.Name?.Value;
            }
        }

        public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
        {
            // Clearing the name lets Caption fall back to the resource name, so a later rename of
            // the resource shows up in the caption.
            if (AssignedNameMatchesResourceName)
                Name = null;
        }

        private bool AssignedNameMatchesResourceName
        {
            get { return CalculatedMemberResource.IsUsable && Name.IsSubsetOf(CalculatedMemberResource.Name); }
        }

        public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
        {
            // While the reference is usable, the description is overwritten from the resource on
            // every call.
            if (CalculatedMemberResource.IsUsable)
                Description = CalculatedMemberResource.ResourceForRead.Description;
        }

        [XmlIgnore]
        public override List<string> Dimensionality
        {
            get => CalculateDimensionality(false);
        }

        [XmlIgnore]
        public override List<string> DynamicDimensionality
        {
            get => CalculateDimensionality(true);
        }

        public override bool MustExecuteForDimensionality => false;

        public Formula Formula
        {
            // An unreachable resource yields a new empty Formula on each call, so changes made to
            // it are not kept.
            get { return CalculatedMemberResource?.ResourceForRead?.Formula ?? new Formula(); }
        }

        public SetList DrillthroughOverrideSet
        {
            get { return  CalculatedMemberResource?.ResourceForRead?.DrillthroughOverrideSet ?? new SetList(); }
        }

        /// <summary>
        /// A parent set component on the resource takes priority over the formula. A usable
        /// resource with neither, or a null or unusable reference, gives a new empty list.
        /// </summary>
        private List<string> CalculateDimensionality(bool onDynamicDimensionality)
        {
            if (CalculatedMemberResource != null && CalculatedMemberResource.IsUsable && CalculatedMemberResource.ResourceForRead != null)
            {
                if (CalculatedMemberResource.ResourceForRead.ParentSetComponent != null && CalculatedMemberResource.ResourceForRead.ParentSetComponent.HasValue)
                {
                    return onDynamicDimensionality ? CalculatedMemberResource.ResourceForRead.ParentSetComponent.Value.DynamicDimensionality : CalculatedMemberResource.ResourceForRead.ParentSetComponent.Value.Dimensionality;
                }
                if (CalculatedMemberResource.ResourceForRead.Formula != null)
                {
                    return FormulaMember.CalculateDimensionality(CalculatedMemberResource.ResourceForRead.Formula, onDynamicDimensionality);
                }
            }

            return new List<string>();
        }
        
        public ResourceReference<PelvazoCalculatedMember> CalculatedMemberResource
        {
            get => _calculatedMemberResource;
            set => _calculatedMemberResource = value ?? new ResourceReference<PelvazoCalculatedMember>();
        }

        public override T Accept<T>(IQueryPartVisitor<T> visitor)
            => visitor.PelvazoCalculatedMember(this);

        public override bool MissingResources => CalculatedMemberResource == null || !CalculatedMemberResource.IsUsable;

        /// <summary>
        /// Always true, whatever cube definition is passed.
        /// </summary>
        public override bool IsInvalidInSubCube(ICubeDefinition cubeDef) => true;

        /// <summary>
        /// Always yields exactly one reference, the calculated member, even when that reference is
        /// null or empty.
        /// </summary>
        public IEnumerable<IResourceReference> ResourceReferences
        {
            get
            {
                yield return CalculatedMemberResource;
            }
        }

        public string LocalizedResourceTypeName => PelvazoCalculatedMember.CalculatedMemberLocalizedTypeName;

        public IResourceReference ExternalResource => CalculatedMemberResource;

		public string DisplayFolder => CalculatedMemberResource.ResourceForRead.DisplayFolder?.Value;

		public bool CanBeReferenced => false;
	}
}
