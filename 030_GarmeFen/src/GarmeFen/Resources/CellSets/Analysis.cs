/*
 * A serializable cell-set resource that holds an AnalysisQuery, a set of hierarchies whose
 * expansion is suppressed, and a list of drill-target references. Assigning a query attaches the
 * filter providers from CreateQueryFilterProviders. Drilling through clones the analysis under a
 * new guid and name, marks the clone unsaved, and puts filter sets built from the given providers
 * in front of its existing filter sets. Drill targets also feed the optional resource references
 * and validation diagnosis, and RemoveMissingTargets can prune targets that no longer exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Diagnosis;
using GarmeFen.Resources.SchemaRemapping;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using GarmeFen.Resources.Query;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    [ResourceTypeInfo(typeof(AnalysisTypeInfo))]
    public class Analysis : CellSetResource, IDrillSource, IDrillTarget
    {
        private AnalysisQuery _query;
        public AnalysisQuery AnalysisQuery
        {
            get { return _query; }
            set
            {
                // The filter providers are appended to whatever the assigned query already holds,
                // and the constructor also goes through this setter.
                _query = value;
                _query.ExternalFilterProviders.AddRange(CreateQueryFilterProviders());
            }
        }
        
        /// <summary>
        /// Kept out of serialization; each new instance starts with fresh analysis theme settings.
        /// </summary>
        [NonSerialized]
        private ICellSetThemeSettings _themeSettings = new AnalysisThemeSettings();

        public override AnalysisQuery Query
        {
            get
            {
                return AnalysisQuery;
            }
        }
        public override CellSetEvaluator CreateConcreteEvaluator()
        {
            return new AnalysisCellSetEvaluator(this);
        }
        public override ICellSetThemeSettings CellSetThemeSettings
        {
            get { return _themeSettings; }
        }

        public Analysis()
        {
            // Assigning through the property rather than the field attaches the filter providers
            // to the new query.
            AnalysisQuery = new AnalysisQuery();
            SuppressedExpansionHierarchies = new SerializableHashSet<IPelvazoHierarchy>();
            DrillTargets = new List<ResourceReference<Resource>>();
        }

        public SerializableHashSet<IPelvazoHierarchy> SuppressedExpansionHierarchies { get; set; }

        public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object args)
        {
            base.ApplyDefaults(userProfile, args);
            // Runs after the base defaults and appends an axis null filter template to the rows
            // axis.
            Query.RowsAxis.TemplateInstances.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.AxisNullFilter));
        }

        public override IReadOnlyList<IResourceReference> GetOptionalResourceReferences()
        {
            // Drill targets are optional dependencies and come after the base references.
            return base.GetOptionalResourceReferences()
                .Concat<IResourceReference>(DrillTargets)
                .ToArray();
        }

		private List<ResourceReference<Resource>> _drillTargets;

	    public List<ResourceReference<Resource>> DrillTargets
		{
			get { return _drillTargets; }
			// The setter exists for XML serialization; other code changes the list in place.
			[ForXmlSerializationOnly]set { _drillTargets = value; }
		}

	    public Resource DrillThroughOnProviders(LocalizableString sourceName, params IFilterProvider[] filterProviders)
	    {
		    // The cast relies on the clone of an Analysis being an Analysis; the clone carries a
		    // new guid.
		    var drillResource = (Analysis) CloneAndReplaceGuid();
            drillResource.Name = drillResource.BuildDrillResourceName(sourceName);
            drillResource.MarkAsUnsaved();

		    // Each provider contributes only the filter components for the catalog named by this
		    // analysis's connection database.
		    var filters = filterProviders
				.SelectMany(provider => provider.FilterComponentsForCatalog(Connection.DatabaseName))
				.ToList();
            
			// The helper also fills the clone's slicers, and the last argument is the negation of
			// the switch that swaps filters and slicers.
			var drillThroughFilterSets = DrillTargetHelper.GetSetsForConnectionAndPopulateSlicers(
					Connection, filters, drillResource.Slicers, IsPersisted, !ResourceSwitch.SwapCellSetFiltersAndSlicers.Enabled);
			// Inserting at index 0 puts the drill-through sets ahead of the clone's existing
			// filter sets for its connection.
			drillResource.Filters.ForConnection(drillResource.Connection).Sets.InsertRange(0, drillThroughFilterSets.Sets);

		    return drillResource;
	    }

	    public override IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
	    {
		    // Diagnoses for missing drill targets come before the base diagnoses.
		    return
			    MissingResourceDiagnosis.Diagnose(DrillTargets, MissingResourceRelationship.DrillTarget)
			    .Concat(base.DiagnoseForValidation(diagnosisContainerFactory));
	    }

	    public override IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory)
	    {
		    // Other connections get only their filter and slicer schema objects; suppressed
		    // hierarchies are listed only for this analysis's own connection.
		    return connectionKey.Equals(Connection.Key())
			    ? base.GetSchemaObjects(connectionKey, schemaObjectFactory)
				.Concat(RemappableSchemaObjectGenerator.GetSchemaObjects(SuppressedExpansionHierarchies, SchemaObjectUsages.Normal))
			    : base.GetSchemaObjects(connectionKey, schemaObjectFactory);
	    }

	    public IEnumerable<MissingResourceDiagnosis> RemoveMissingTargets()
	    {
		    // ToList finishes the diagnosis before anything is removed, so DrillTargets is not
		    // changed while it is being enumerated.
		    var missing = MissingResourceDiagnosis.Diagnose(DrillTargets, MissingResourceRelationship.DrillTarget).ToList();
		    missing.ForEach(m => DrillTargets.Remove((ResourceReference<Resource>)m.ResourceReference));
		    return missing;
	    }
    }
}
