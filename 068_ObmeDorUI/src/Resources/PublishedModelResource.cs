/*
 * Defines a published snapshot of a model resource and the XML-serializable warehouse space report
 * kept with it. CreatePublishedResource copies a source model into a new resource with a fresh id,
 * a cloned model state, cloned modules and a link back to its source. Modules and pipeline
 * mappings each live in one private list that is exposed twice: as a read-only view for code and
 * as a mutable List for the XML serializer, so both names read and write the same items.
 * ModelWarehouseInfo adds up the reserved and used space of pipelines, custom objects and shared
 * table groups, and PipelineWarehouseInfo adds up its six storage areas the same way.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.SqlGraph;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Contents;

namespace ObmeDor.UI.Resources;

[ResourceTypeInfo(typeof(PublishedModelResourceTypeInfo))]
public class PublishedModelResource : ModellerResource<IModelState>, IPublishedModelResource
{
    /// <summary>
    /// The Modules and SerializableModules properties both read and write this list, which is
    /// created once and never replaced.
    /// </summary>
    private readonly List<ModelModuleInfo> _modules = new List<ModelModuleInfo>();
    private readonly List<PublishedPipelineMapping> _mappings = new List<PublishedPipelineMapping>();

    [RequiresConcreteType]
    [ForXmlSerializationOnly]
    public PublishedModelResource()
    {
    }

    /// <summary>
    /// The source must already have a ModelServerId value if ModelServerResourceReference is read
    /// later, because this method copies it as is.
    /// </summary>
    public static PublishedModelResource CreatePublishedResource(IModelResource source)
    {
        // CreateDefault applies the defaults for the current organization profile; the id it
        // assigns is then replaced below with a new GUID.
        var resource = (PublishedModelResource)CreateDefault(typeof(PublishedModelResource), OrganizationProfile.Current, null);
        // The parent reference points at the source resource itself, so the published copy sits
        // under the model it came from.
        resource.Properties.Parent = new PersistedObjectReference<Resource>(source.Id);
        resource.Properties.Policy = new PersistedObjectReference<Policy>(source.Properties.Policy);
        resource.Id = Guid.NewGuid();
        // The model state goes through the same JSON serializer this class uses, so the published
        // copy gets its own state object.
        resource.Data = resource.JsonDataSerializer.Clone(source.Data);
        resource.Properties.ExtendedProperties = source.Properties.ExtendedProperties.CloneLikeXml();
        // The tag list is assigned directly, while the extended properties above are cloned.
        resource.Properties.TagList = source.Properties.TagList;
        // The "u" format writes the UTC time in universal sortable form, so a source named "Sales"
        // becomes "Sales - Published - " followed by that time, and two publications of the same
        // source get different names unless they fall in the same second.
        resource.Name = new LocalizableString($"{source.Name.DefaultCultureValue} - Published - {DateTime.UtcNow:u}");
        resource.ModelServerId = source.ModelServerId;
        // Each module is rebuilt by CloneModuleInfo, so the published list holds new
        // ModelModuleInfo objects.
        resource.Modules = source.Modules.Select(CloneModuleInfo).ToList();
        // SourceModified and SourceId record which source was copied and how recent it was at the
        // moment of publishing.
        resource.SourceModified = source.Modified;
        resource.SourceId = source.Id;
        return resource;
    }

    public DateTime? LastProcessed
    {
        get;
        set;
    }

    /// <summary>
    /// Builds a new module info from the four values that CreatePublishedResource carries over.
    /// </summary>
    private static ModelModuleInfo CloneModuleInfo(ModelModuleInfo moduleInfo)
    {
        return new ModelModuleInfo(
            moduleInfo.Name,
            moduleInfo.Description,
            moduleInfo.DimensionBrowser,
            moduleInfo.ShowInSolutionDeployment);
    }

    protected sealed override IJsonDataSerializer<IModelState> JsonDataSerializer
    {
        get
        {
            return ModelJsonDataSerializer.Instance;
        }
    }

    public Guid? ModelServerId
    {
        get;
        set;
    }

    [XmlIgnore]
    public ResourceReference<ModellerResource<IModelServer>> ModelServerResourceReference
    {
        get
        {
            // Reading ModelServerId.Value throws InvalidOperationException when no model server id
            // is set.
            return new ResourceReference<ModellerResource<IModelServer>>(ModelServerId.Value);
        }
    }

    [XmlIgnore]
    public IReadOnlyList<ModelModuleInfo> Modules
    {
        get
        {
            return _modules;
        }
        set
        {
            _modules.Init(value);
        }
    }

    /// <summary>
    /// This property is the XML form of Modules; the serializer writes it under the Modules
    /// element, and its setter fills the same backing list.
    /// </summary>
    [XmlArray("Modules")]
    public List<ModelModuleInfo> SerializableModules
    {
        get
        {
            return _modules;
        }
        set
        {
            _modules.Init(value);
        }
    }

    public Guid SourceId
    {
        get;
        set;
    }

    public DateTime SourceModified
    {
        get;
        set;
    }

    [CanBeNull]
    public ModelWarehouseInfo? WarehouseInfo
    {
        get;
        set;

    }

    [CanBeNull]
    public OnDemandRefreshAnalysisInfo? OnDemandRefreshAnalysisInfo
    {
        get;
        set;
    }

    [XmlIgnore]
    public IReadOnlyList<PublishedPipelineMapping> Mappings
    {
        get =>
            _mappings;
        set =>
            _mappings.Init(value);
    }

    public DateTime? ModelVersionTimestamp
    {
        get;
        set;
    }

    /// <summary>
    /// The XML element reuses the name Mappings while the Mappings property itself is ignored, so
    /// only this property carries the data.
    /// </summary>
    [XmlArray(nameof(Mappings))]
    public List<PublishedPipelineMapping> SerializableMappings
    {
        get =>
            _mappings;
        set =>
            _mappings.Init(value);
    }

    /// <summary>
    /// The interface members forward to the inherited properties of the same names.
    /// </summary>
    User IPublishedModelResource.CreatedBy => CreatedBy;
    IModelState IModelResourceBase.Data => Data;
    DateTime IModelResourceBase.Modified => Modified;
    ResourceProperties IModelResourceBase.Properties => Properties;
}

/// <summary>
/// Holds one warehouse space report; sizes are stored as plain long values taken from the size
/// types passed to the constructor.
/// </summary>
public class ModelWarehouseInfo
{
    private readonly List<PipelineWarehouseInfo> _pipelines = new List<PipelineWarehouseInfo>();
    private readonly List<CustomObjectWarehouseInfo> _customObjects = new List<CustomObjectWarehouseInfo>();

    [RequiresConcreteType]
    [ForXmlSerializationOnly]
    public ModelWarehouseInfo()
    {
    }

    [SetsRequiredMembers]
    public ModelWarehouseInfo(
        SizeInMegabytes? lastKnownLimitMb,
        SizeInKilobytes lastKnownStagingTablesSize,
        SizeInKilobytes lastKnownMaterializedWarehousePipelinesSize,
        SizeInMegabytes? requestedLimitMb,
        IEnumerable<PipelineWarehouseInfo> pipelines,
        IEnumerable<CustomObjectWarehouseInfo> customObjects,
        WarehouseSpaceInfo sharedRestTables,
        WarehouseSpaceInfo systemTables,
        WarehouseSpaceInfo snapshotTables,
        SizeInKilobytes unusedSpace,
        bool countByAllocatedSpace)
    {
        LastKnownStagingTablesSize = lastKnownStagingTablesSize;
        LastKnownMaterializedWarehousePipelinesSize = lastKnownMaterializedWarehousePipelinesSize;
        // A missing limit stays null, and a present one is stored as its Value; LastKnownSize is
        // not set by this constructor.
        RequestedLimitMb = requestedLimitMb?.Value;
        LastKnownLimitMb = lastKnownLimitMb?.Value;
        _pipelines.Init(pipelines);
        _customObjects.Init(customObjects);
        SharedRestTables = sharedRestTables;
        SystemTables = systemTables;
        SnapshotTables = snapshotTables;
        UnusedSpace = unusedSpace;
        CountByAllocatedSpace = countByAllocatedSpace;
    }

    public long? LastKnownLimitMb { get; set; }
    public long? RequestedLimitMb { get; set; }
    public long UnusedSpace { get; set; }

    [XmlElement("LastKnownSize")]
    public long? LastKnownSize { get; set; }

    [XmlElement("LastKnownStagingTablesSize")]
    public long LastKnownStagingTablesSize { get; set; }

    [XmlElement("LastKnownMaterializedWarehousePipelinesSize")]
    public long LastKnownMaterializedWarehousePipelinesSize { get; set; }

    [XmlIgnore]
    public IReadOnlyList<PipelineWarehouseInfo> Pipelines
    {
        get =>
            _pipelines;
        set =>
            _pipelines.Init(value);
    }

    [XmlArray("Pipelines")]
    public List<PipelineWarehouseInfo> SerializablePipelines
    {
        get =>
            _pipelines;
        set =>
            _pipelines.Init(value);
    }

    [XmlIgnore]
    public IReadOnlyList<CustomObjectWarehouseInfo> CustomObjects
    {
        get =>
            _customObjects;
        set =>
            _customObjects.Init(value);
    }

    [XmlArray("CustomObjects")]
    public List<CustomObjectWarehouseInfo> SerializableCustomObjects
    {
        get =>
            _customObjects;
        set =>
            _customObjects.Init(value);
    }

    [XmlElement("RestTables")]
    public required WarehouseSpaceInfo SharedRestTables { get; set; }

    [XmlElement("SystemTables")]
    public required WarehouseSpaceInfo SystemTables { get; set; }

    [XmlElement("SnapshotTables")]
    public required WarehouseSpaceInfo SnapshotTables { get; set; }

    [XmlAttribute("CountByAllocatedSpace")]
    public bool CountByAllocatedSpace { get; set; }

    /// <summary>
    /// Reserved adds up every part plus UnusedSpace, for example pipelines 150, custom objects 20,
    /// rest tables 10, system 5, snapshot 5 and unused 30 give 220.
    /// </summary>
    public long Reserved => Pipelines.Sum(s => s.Reserved) + CustomObjects.Sum(s => s.Reserved) +
                            SharedRestTables.Reserved + SystemTables.Reserved + SnapshotTables.Reserved + UnusedSpace;

    /// <summary>
    /// Used leaves UnusedSpace out, so with the numbers above and used values summing to 180, Used
    /// is 180 while Reserved is 220.
    /// </summary>
    public long Used => Pipelines.Sum(s => s.Used) + CustomObjects.Sum(s => s.Used) +
                        SharedRestTables.Used + SystemTables.Used + SnapshotTables.Used;
}

public class CustomObjectWarehouseInfo
{
    [RequiresConcreteType]
    [ForXmlSerializationOnly]
    public CustomObjectWarehouseInfo()
    {
    }

    [SetsRequiredMembers]
    public CustomObjectWarehouseInfo(
        NamedTableId id,
        SizeInKilobytes reserved,
        SizeInKilobytes used)
    {
        // The table id is kept as its string form, so the XML attribute holds that text and not a
        // structured id.
        Id = id.ToString();
        Reserved = reserved;
        Used = used;
    }

    [XmlAttribute("Id")]
    public required string Id { get; set; }

    [XmlAttribute("Reserved")]
    public long Reserved { get; set; }

    [XmlAttribute("Used")]
    public long Used { get; set; }
}

public class WarehouseSpaceInfo
{
    [RequiresConcreteType]
    [ForXmlSerializationOnly]
    public WarehouseSpaceInfo()
    {
    }

    public WarehouseSpaceInfo(SizeInKilobytes reserved, SizeInKilobytes used)
    {
        Reserved = reserved;
        Used = used;
    }

    [XmlAttribute("Reserved")]
    public long Reserved { get; set; }

    [XmlAttribute("Used")]
    public long Used { get; set; }
}

public class PipelineWarehouseInfo
{
    [RequiresConcreteType]
    [ForXmlSerializationOnly]
    public PipelineWarehouseInfo()
    {
    }

    [SetsRequiredMembers]
    public PipelineWarehouseInfo(
        Guid id,
        WarehouseSpaceInfo staging,
        WarehouseSpaceInfo history,
        WarehouseSpaceInfo rest,
        WarehouseSpaceInfo warehouse,
        WarehouseSpaceInfo preview,
        WarehouseSpaceInfo processing)
    {
        Id = id;
        Staging = staging;
        History = history;
        Rest = rest;
        Warehouse = warehouse;
        Preview = preview;
        Processing = processing;
    }

    [XmlElement("Id")]
    public Guid Id { get; set; }

    [XmlElement("LastKnownSize")]
    public long? LastKnownSize { get; set; }

    [XmlElement("Staging")]
    public required WarehouseSpaceInfo Staging { get; set; }

    [XmlElement("History")]
    public required WarehouseSpaceInfo History { get; set; }

    [XmlElement("Rest")]
    public required WarehouseSpaceInfo Rest { get; set; }

    [XmlElement("Warehouse")]
    public required WarehouseSpaceInfo Warehouse { get; set; }

    [XmlElement("Preview")]
    public required WarehouseSpaceInfo Preview { get; set; }

    [XmlElement("Processing")]
    public required WarehouseSpaceInfo Processing { get; set; }

    /// <summary>
    /// The pipeline totals add the same field over its six storage areas, and these sums feed the
    /// totals of ModelWarehouseInfo.
    /// </summary>
    public long Reserved => Staging.Reserved + History.Reserved + Rest.Reserved + Warehouse.Reserved + Preview.Reserved + Processing.Reserved;
    public long Used => Staging.Used + History.Used + Rest.Used + Warehouse.Used + Preview.Used + Processing.Used;
}

public class PublishedPipelineMapping
{
    [RequiresConcreteType]
    [ForXmlSerializationOnly]
    public PublishedPipelineMapping()
    {
    }

    public PublishedPipelineMapping(Guid resourceId, Guid publishedResourceId)
    {
        ResourceId = resourceId;
        PublishedResourceId = publishedResourceId;
    }

    /// <summary>
    /// One mapping links a resource id to the id of the published resource made from it.
    /// </summary>
    public Guid ResourceId { get; set; }
    public Guid PublishedResourceId { get; set; }
}
