/*
 * Stores a named set as a resource: an inline SetList plus an optional parent hierarchy. Together
 * these form the top-level query parts from which references, uniques, schema objects and resource
 * references are derived. Each part is paired with this resource's connection key when schema
 * objects are built. Before persistence, the set list is searched for instances that point back to
 * this resource, and a match throws. Validation diagnoses run on the set list without recursing
 * into reference templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Uniques;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts.NamedSets;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Query.UniqueRemapping;
using Pelvazo.Serialization;
using Pelvazo.Utilities;

namespace Pelvazo.Query.QueryParts
{
	[Serializable]
	[ResourceTypeInfo(typeof(PelvazoNamedSetTypeInfo))]
	[ResourceGranularity(ResourceGranularity.Resource)]
	[PreviousTypeName("Pelvazo.Olap.Query.PelvazoNamedSet, GarmeFen.Resources")]
	public class PelvazoNamedSet : OlapResource, IQueryPartContainer, ISchemaObjectContainer, IReferencesContainer, IDeployableToCube, IDiagnosable, IUniquesContainer
	{
		public const string PelvazoNamedSetTypeName = "PelvazoNamedSet";

		/// <summary>
		/// The set list is kept inline; the SetList setter restores this after every assignment.
		/// </summary>
		private SetList _sets = new SetList { Inline = true };

		public PelvazoNamedSet()
		{
		}

		public SerializableUnknownType<IHierarchy> ParentHierarchy { get; set; }

		public LocalizableString DisplayFolder { get; set; }

		public SetList SetList
		{
			get { return _sets; }
			set
			{
				// A null assignment is replaced by an empty list, which is then marked inline like
				// any other list.
				_sets = value ?? new SetList();
				_sets.Inline = true;
			}
		}

		public SerializableDictionary<Guid, int> PlaceholderSizes { get; set; } = new SerializableDictionary<Guid, int>();

		public bool PromptOnImport { get; set; }

		public DeployAction DefaultDeployAction { get; set; }

		public static string NamedSetLocalizedTypeName
		{
			get { return NamedSetText.TypeName_NamedSet; }
		}

		private IEnumerable<IQueryPart> TopLevelQueryParts
		{
			// The order is the set list first, then the parent hierarchy when one is present, so
			// there are one or two parts in all.
			get { return ParentHierarchyQueryPart().Prepend(SetList); }
		}

		public IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts
		{
			// Each top-level part is wrapped with this resource's connection key, which
			// GetSchemaObjects needs for remapping.
			get { return TopLevelQueryParts.Select(queryPart => new ConnectionQueryPart(Connection.Key(), queryPart)); }
		}

		public IEnumerable<IRemappableReference> RemappableReferences
		{
			get { return CoreQueryPartReferenceGenerator.GetQueryPartReferences(TopLevelQueryParts); }
		}

		public IEnumerable<IUnique> Uniques
		{
			get { return CoreQueryPartReferenceGenerator.GetQueryPartsAsUniques(TopLevelQueryParts); }
		}

		public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
		{
			// Resource references found by walking the query parts are appended to the base
			// references and returned as an array.
			return base.GetRequiredResourceReferences()
				.Concat(QueryPartTraversal.GetResourceReferences(QueryPartContainerExtensions.TopLevelQueryParts(this)))
				.ToArray();
		}

		public IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory)
		{
			return CoreRemappableSchemaObjectGenerator.GetSchemaObjects(ConnectionKeyedTopLevelQueryParts, connectionKey, schemaObjectFactory);
		}

		private IEnumerable<IQueryPart> ParentHierarchyQueryPart()
		{
			// Yields nothing when ParentHierarchy is null or has no value, so callers see either
			// zero or one part.
			if (ParentHierarchy?.HasValue == true)
				yield return ParentHierarchy.Value;
		}

		public void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator)
		{
			this.PopulateQueryPartDimensionality(dimensionalityCalculator, cubeConnectionInfo);
		}

		public override XElement GenerateSearchMetadata()
		{
			return base.GenerateSearchMetadata().AddSerializedNode(ParentHierarchy, ResourceXml.ResourceSerializerNamespaces, "ParentHierarchy");
		}

		public override void ValidateForPersistence()
		{
			base.ValidateForPersistence();

			// The search walks only the SetList, matching any named-set instance whose resource Id
			// equals this resource's Id, so a set that includes itself is caught.
			var selfReferences = QueryPartTraversal.RecurseOnQuery(
				SetList,
				qp => IfIsUtils.IfIs<PelvazoNamedSetInstance>(qp, nsi => nsi.NamedSetResource.Id == Id),
				null,
				null,
				null,
				null,
				out _,
				0);

			// A single match is enough to reject the save.
			if (selfReferences.Any())
				throw new InvalidResourceStateException("Circular reference in named set", NamedSetText.Error_NamedSetCircularReference);
		}

		public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
		{
			var diagnosisContainer = diagnosisContainerFactory.ForSetList(SetList, Connection);
			// Reference templates are not followed during diagnosis, so only the set list's own
			// parts are checked.
			diagnosisContainer.DoNotRecurseOnReferenceTemplates = true;
			diagnosisContainer.Diagnose(SetList);
			return diagnosisContainer.Diagnoses;
		}
	}
}
