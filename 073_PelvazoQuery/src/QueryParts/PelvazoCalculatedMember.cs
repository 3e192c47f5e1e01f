/*
 * Defines a calculated member resource: a formula plus an optional drillthrough override set,
 * parent set component, measure group and caption, along with deployment and formatting settings.
 * The formula components, override set, parent component and measure group together form
 * TopLevelQueryParts. Required references, remappable references, uniques and schema objects are
 * all derived from that one sequence. Validation is split three ways: Validate demands a non-empty
 * formula, ValidateForPersistence rejects a formula that refers back to this member, and
 * DiagnoseForValidation collects non-throwing diagnoses over each part.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Olap;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts.CalculatedMembers;
using Pelvazo.Serialization;
using GarmeFen.Core.Resources;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Query.Connections;
using GarmeFen.Core.Uniques;
using Pelvazo.Query.UniqueRemapping;
using Pelvazo.Utilities;



namespace Pelvazo.Query.QueryParts





{
    [Serializable]
    [PreviousTypeName("Pelvazo.Olap.Query.PelvazoCalculatedMember, GarmeFen.Resources")]
    [ResourceTypeInfo(typeof(PelvazoCalculatedMemberTypeInfo))]
	[ResourceGranularity(ResourceGranularity.Top)]
    public class PelvazoCalculatedMember : OlapResource, IQueryPartContainer, ISchemaObjectContainer, IReferencesContainer, IHasCubeConnections, IDeployableToCube, IReviewable, IUniquesContainer
    {
        public const string PelvazoCalculatedMemberTypeName = "PelvazoCalculatedMember";

        public MeasureGroup MeasureGroup { get; set; }

        /// <summary>
        /// Starts as an empty numeric formula, so Validate throws until a component is added.
        /// </summary>
        public Formula Formula { get; set; } = new Formula(FormulaType.Numeric);

        public uint CalculationOrder { get; set; }

        /// <summary>
        /// An explicit CalculationOrder above 0 wins, so a value of 3 gives 3. At 0, the order is
        /// taken from the formula's component through SingleOrDefaultIfMore and the unwrapping
        /// call, and a null at either step gives null.
        /// </summary>
        public uint? ResultingCalculationOrder
        {
            get
            {
                if (CalculationOrder > 0)
                {
                    return CalculationOrder;
                }
                else
                {
                    IQueryPart singleFormulaQueryPart = Formula.Components.SingleOrDefaultIfMore();
                    return singleFormulaQueryPart?.UnwrapSingleNumericTemplateInstanceInFormulaContainer()?.ResultingCalculationOrder; // CalculationOrder is set to 0 by default. If it's set it will be the same value as result. This must be unwrapped; CalculationOrder is wrapped by an extra nesting
                }
            }
        }

        public string UniqueNameForDeployment { get; set; }

        public SetList DrillthroughOverrideSet { get; set; } = new SetList();

        public SerializableUnknownType<ISetComponent> ParentSetComponent { get; set; } = new SerializableUnknownType<ISetComponent>();

        public NumberFormat NumberFormat { get; set; } = NumberFormat.Cube;

        public static string CalculatedMemberLocalizedTypeName => CalculatedMemberText.TypeName_CalculatedMember;

		public LocalizableString DisplayFolder { get; set; } = new LocalizableString(); 

        public SerializableDictionary<Guid, int> PlaceholderSizes { get; set; } = new SerializableDictionary<Guid, int>();

        public SerializableUnknownType<IMember> Caption { get; set; } = new SerializableUnknownType<IMember>();

        /// <summary>
        /// Required references are the base ones plus every resource referenced from the top-level
        /// query parts.
        /// </summary>
        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            return base.GetRequiredResourceReferences().Concat(QueryPartContainerExtensions.TopLevelQueryParts(this).GetResourceReferences()).ToArray();
        }

        public override IReadOnlyList<IResourceReference> GetOptionalResourceReferences()
        {
            return base.GetOptionalResourceReferences().Concat(GetChildResourceReferences()).ToArray();
        }

        /// <summary>
        /// Each child resource is wrapped as a ResourceReference&lt;Resource&gt; built from its Id
        /// alone, with null as the second argument.
        /// </summary>
        private IEnumerable<IResourceReference> GetChildResourceReferences()
        {
            return GetChildResourceProperties().Select(r => new ResourceReference<Resource>(r.Id, null));
        }

        /// <summary>
        /// Walks the whole formula for a PelvazoCalculatedMemberInstance whose referenced resource
        /// Id equals this member's own Id. ValidateForPersistence refuses to save a member for
        /// which this is true.
        /// </summary>
        public bool ContainsCircularResourceReference => Formula.RecurseOnQuery(qp => qp.IfIs<PelvazoCalculatedMemberInstance>(cmi => cmi.CalculatedMemberResource.Id == Id), null, null, null, null, out _, 0).Any();

        /// <summary>
        /// True when the formula uses the SparkLine or Status system template anywhere in its tree.
        /// </summary>
        public bool ContainsMicroCharts => Formula.RecurseOnQuery(qp => qp.IsSystemTemplate(SystemResources.SparkLine) || qp.IsSystemTemplate(SystemResources.Status), null, null, null, null, out _, 0).Any();

        /// <summary>
        /// Pairs every top-level part with this resource's connection key. GetSchemaObjects hands
        /// these pairs to the schema object generator.
        /// </summary>
        public IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts => TopLevelQueryParts.Select(qp => new ConnectionQueryPart(Connection.Key(), qp));

        public IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory)
        {
            return CoreRemappableSchemaObjectGenerator.GetSchemaObjects(ConnectionKeyedTopLevelQueryParts, connectionKey, schemaObjectFactory);
        }
        /// <summary>
        /// Yields at most one part, so an empty or null parent component adds nothing to
        /// TopLevelQueryParts.
        /// </summary>
        private IEnumerable<IQueryPart> ParentSetComponentQueryParts()
        {
            if (ParentSetComponent != null && ParentSetComponent.HasValue)
                yield return ParentSetComponent.Value;
        }

        public void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator)
        {
            this.PopulateQueryPartDimensionality(dimensionalityCalculator, cubeConnectionInfo);
        }

        public IEnumerable<IRemappableReference> RemappableReferences => CoreQueryPartReferenceGenerator.GetQueryPartReferences(TopLevelQueryParts);

        public IEnumerable<IUnique> Uniques => CoreQueryPartReferenceGenerator.GetQueryPartsAsUniques(TopLevelQueryParts);

        /// <summary>
        /// The sequence runs in this order: formula components, then the drillthrough override set,
        /// then the parent set component if it has a value, then the measure group via Maybe.
        /// </summary>
        private IEnumerable<IQueryPart> TopLevelQueryParts => Formula.Components.Append(DrillthroughOverrideSet).Concat(ParentSetComponentQueryParts()).Concat(MeasureGroup.Maybe());

        public override XElement GenerateSearchMetadata()
        {
            return base.GenerateSearchMetadata().AddSerializedNode(ParentSearchComponent, ResourceXml.ResourceSerializerNamespaces, "ParentSetComponent");
        }

        private SerializableUnknownType<ISetComponent> ParentSearchComponent
        {
            get
            {
                //  There is a hierarchy on Measures element, which would normally be the ParentSetComponent
                //  for a calc measure, but there is no UI for this. Adding it into search metadata so
                //  ResourceXml has all of the information needd to update Dimensionality, it doesn't
                //  get populated anywhere. Removing calc measures with stale Dimensionality would remove
                //  some stuff from the cube and the wrong things in the grid.
                if (ParentSetComponent.HasValue || MeasureGroup == null)
                    return ParentSetComponent;
                // Reached only when a measure group is set but no parent component is. A new
                // Measures hierarchy is built for the metadata on each read, and
                // ParentSetComponent itself stays empty.
                return new SerializableUnknownType<ISetComponent>(new Hierarchy("[Measures]"));
            }
        }

        public override void ValidateForPersistence()
        {
            base.ValidateForPersistence();
            // The circular check runs only here at persistence time, not in Validate.
            if (ContainsCircularResourceReference)
                throw new InvalidResourceStateException("Circular reference in calculated member", CalculatedMemberText.Error_CalculatedMemberCircularReference);
        }

        public override void Validate()
        {
            base.Validate();
            // A null formula is rejected the same way as a formula with no components.
            if (Formula == null || Formula.Components.Count == 0)
                throw new InvalidResourceStateException("No formula in calculated member", CalculatedMemberText.Error_FormulaRequired);
        }

        public bool PromptOnImport { get; set; }

        public DeployAction DefaultDeployAction { get; set; }

        public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
        {
            // Set before any Diagnose call, so none of the passes below recurse into reference
            // templates.
            var diagnosisContainer = diagnosisContainerFactory.ForPelvazoCalculatedMember(this, Connection);
            diagnosisContainer.DoNotRecurseOnReferenceTemplates = true;
            diagnosisContainer.Diagnose(Formula);
            diagnosisContainer.Diagnose(DrillthroughOverrideSet);
            // The formula and override set are always diagnosed, while the parent component,
            // measure group and caption are diagnosed only when present.
            if (ParentSetComponent.HasValue)
                diagnosisContainer.Diagnose(ParentSetComponent.Value);
            if (MeasureGroup != null)
                diagnosisContainer.Diagnose(MeasureGroup);
            if (Caption.HasValue)
                diagnosisContainer.Diagnose(Caption.Value);

            return diagnosisContainer.Diagnoses;
        }
    }
}
