/*
 * Defines a published, root-level OLAP report resource that stores a report URL, a rich-text
 * title, per-placeholder sizes and a list of filter sets. It also defines the report's persistence
 * handler and type description. The filter sets are the report's only query part. They are wrapped
 * as a single connection-keyed part, and schema-object remapping, reference remapping,
 * required-resource collection and validation all work from that part. Drill-through builds a new
 * unsaved copy whose filter sets start with sets derived from the caller's filter providers. The
 * type is visible only while the LegacyReportingServicesReports system setting is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Core.Uniques;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Query;
using GarmeFen.Core.Localization;
using Pelvazo.JsonSerialization;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.ReportingServicesReports
{
    [Serializable]
    [ResourceTypeInfo(typeof (ReportingServicesReportTypeInfo))]
    [ResourceGranularity(ResourceGranularity.Root)]
    [DisplayTargets(DisplayTarget.Published)]
    public class ReportingServicesReport : OlapResource,
        IHasTitle,
        IQueryPartContainer,
        ISchemaObjectContainer,
        IReferencesContainer,
        IHasCubeConnections,
        IDiagnosable,
        IFilterable,
        IDrillTarget
    {
        /// <summary>
        /// Runtime-only providers; XmlIgnore keeps them out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public List<IFilterProvider> FilterProviders { get; } = new List<IFilterProvider>();

        public const string ReportingServicesReportTypeName = "ReportingServicesReport";

        /// <summary>
        /// Defaults to a reference wrapping a new RichTextObject, so a freshly created report
        /// always has a Title reference.
        /// </summary>
        public ResourceReference<RichTextObject> Title { get; set; } = new ResourceReference<RichTextObject>(new RichTextObject());

        public SerializableDictionary<Guid, int> PlaceholderSizes { get; set; } = new SerializableDictionary<Guid, int>();
        public string ReportUrl { get; set; }

        public bool ShowSlicersInline { get; set; } = true;

        SetList _filterSets = new SetList();

        public SetList FilterSets
        {
            get { return _filterSets; }
            set { _filterSets = value; }
        }

        /// <summary>
        /// Gives the title two providers: one that passes this report's filters through, and one
        /// built from the SetList object and Connection held at the time of the call.
        /// </summary>
        public void AddTitleFilterProviders(RichTextObject titleResource)
        {
            titleResource.FilterProviders.Add(new PassThroughFilterProvider(this));
            titleResource.FilterProviders.Add(new SetListFilterProvider(FilterSets, this.Connection));
        }

        #region Resource

        /// <summary>
        /// Adds the title reference and every resource reference found by traversing the filter
        /// sets to the base references. ToArray materializes the result, so later edits to
        /// FilterSets do not change the returned list.
        /// </summary>
        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            return base.GetRequiredResourceReferences()
                .Concat(Title.Maybe())
                .Concat(QueryPartTraversal.GetResourceReferences(new IQueryPart[] { FilterSets }))
                .ToArray();
        }

        #endregion

        #region IQueryPartContainer

        /// <summary>
        /// Yields exactly one part, keyed by the report's connection and wrapping FilterSets. A new
        /// ConnectionQueryPart is made on each enumeration.
        /// </summary>
        public IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts
        {
            get
            {
                yield return new ConnectionQueryPart(Connection.Key(), FilterSets);
            }
        }

        #endregion

        #region ISchemaObjectContainer

        /// <summary>
        /// Delegates to the shared generator over the single connection-keyed part, so only schema
        /// objects reachable from FilterSets are returned.
        /// </summary>
        public IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey,
                                                                     IRemappableSchemaObjectFactory schemaObjectFactory)
        {
            return
                CoreRemappableSchemaObjectGenerator.GetSchemaObjects(ConnectionKeyedTopLevelQueryParts, connectionKey,
                                                                     schemaObjectFactory);
        }

        #endregion

        #region IDimensionalityCalculation

        public void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator)
        {
            this.PopulateQueryPartDimensionality(dimensionalityCalculator, cubeConnectionInfo);
        }

        #endregion

        #region IReferencesContainer

        public IEnumerable<IRemappableReference> RemappableReferences
        {
            get { return QueryPartReferenceGenerator.GetQueryPartReferences(ConnectionKeyedTopLevelQueryParts); }
        }

        #endregion

        #region IDiagnosable

        /// <summary>
        /// Validates against the cube definition of the report's connection. Title diagnoses come
        /// first in the result, followed by those for the filter sets.
        /// </summary>
        public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
        {
            var queryContainer = Query.QueryDiagnosis.QueryDiagnosisContainer.ForResourceValidation(Connection.GetCubeDef());
            queryContainer.Diagnose(FilterSets);

            return this.DiagnoseTitle().Concat(queryContainer.Diagnoses);
        }

        #endregion

        #region IDrillTarget

        /// <summary>
        /// Clones with a new Guid, names the copy from sourceName and marks it unsaved, leaving
        /// this report unchanged. Sets derived from the providers for this report's connection are
        /// inserted at index 0, ahead of the copy's own filter sets. The source report's
        /// IsPersisted flag is passed to the helper.
        /// </summary>
        public Resource DrillThroughOnProviders(LocalizableString sourceName, params IFilterProvider[] filterProviders)
        {
            var drillItem = (ReportingServicesReport)CloneAndReplaceGuid();
            drillItem.Name = drillItem.BuildDrillResourceName(sourceName);
            drillItem.MarkAsUnsaved();

            var newFilterSets = DrillTargetHelper.GetSetsForConnection(Connection, filterProviders, IsPersisted);
            drillItem.FilterSets.Sets.InsertRange(0, newFilterSets.Sets);
            return drillItem;
        }

        #endregion
    }

    /// <summary>
    /// Registered as the single instance serving
    /// IResourcePersistHandler&lt;ReportingServicesReport&gt;; all behavior comes from the base
    /// class.
    /// </summary>
    [SingleInstance(As = new[] {typeof(IResourcePersistHandler<ReportingServicesReport>)})]
    public class ReportingServicesReportResourceOnPersistHandler : RequiresACubeConnectionResourcePersistHandler<ReportingServicesReport>
    {
    }

    public class ReportingServicesReportTypeInfo : ResourceTypeInfo
    {
        /// <summary>
        /// Schema 7.0 is current, and only versions from 6.0 upward can be upgraded.
        /// </summary>
        public override Version CurrentSchemaVersion
        {
            get { return new Version(7, 0); }
        }

        public override Version MinimumUpgradableSchemaVersion
        {
            get { return new Version(6, 0); }
        }

        public override string LocalizedName
        {
            get { return ResourceText.TypeName_ReportingServicesReport; }
        }

        public override PermissionRequirements PermissionRequirements
        {
            // Both requirements are combined: read permission on the resource type design, and the
            // legacy requirements.
            get 
            {
                return new CompositePermissionRequirements(
                    new ResourceTypePermissionRequirements(
                        ResourceDesignPermissionAction.Read), 
                    new LegacyPermissionRequirements());
            }
        }

        public override bool IsVisible
        {
            get { return StaticSettingFactory.GetSystemSetting<LegacyReportingServicesReports>().Value; }
        }
    }
}
