/*
 * Wraps a data source state as a resource under a model, with a stored file tracked by a
 * descriptor in one of three states: in memory, saved as a sub-resource, or removed. Load, clone
 * and post-paste rebind the sub-resource descriptor to a resource service. The nested persist
 * handler turns whichever state is current into a sub-resource, saving or deleting the child file.
 * The paste handler gives a pasted data source a new id when another data source in the target
 * model already uses it.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using System.Xml.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources.Serialization;
using Pelvazo.Collections;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;
namespace ObmeDor.UI.Resources;

[ResourceTypeInfo(typeof(DataSourceResourceTypeInfo))]
public class DataSourceResource : ModelSubResourceBase<IDataSourceState>
  , ISendCustomEvents
  , IDataSourceResource
  , IResourceWithStoredFile
{
  /// <summary>
  /// Runs the parameterless constructor first so the stored file descriptor exists, then copies the
  /// package id and current state into the extended properties. The cast throws
  /// InvalidCastException if the extended properties are not a DataSourceResourceProperties.
  /// </summary>
  public DataSourceResource(LocalizableString name, IDataSourceState dataSource)
    : this()
  {
    Name = name;
    Data = dataSource;

    var dataSourceResourceProperties = (DataSourceResourceProperties)Properties.ExtendedProperties.Value;
    dataSourceResourceProperties.PackageId = dataSource.PackageId;
    dataSourceResourceProperties.UpdateFromData(Data);
  }

  /// <summary>
  /// Starts with a sub-resource descriptor bound to the static resource service; OnLoad, Clone and
  /// post-paste rebind it later.
  /// </summary>
  public DataSourceResource()
  {
    StoredFileDescriptor = new SubResourceFile(this, InsecureResourceService.Static);
    StoredFile = new ResourceFileStreamProvider(this);
  }

  public IStoredFileStreamProvider StoredFile { get; }

  /// <summary>
  /// Rebinds the descriptor before the base load so it uses the service supplied for this load.
  /// </summary>
  protected override void OnLoad(IInsecureResourceService insecureResourceService)
  {
    UpdateSearchServiceOnChildProviders(insecureResourceService);
    base.OnLoad(insecureResourceService);
  }

  /// <summary>
  /// Rebinding on the clone ties any sub-resource descriptor to the clone itself and the static
  /// service.
  /// </summary>
  public override Resource Clone()
  {
    var clone = (DataSourceResource)base.Clone();
    clone.UpdateSearchServiceOnChildProviders(InsecureResourceService.Static);
    return clone;
  }

  /// <summary>
  /// Only the sub-resource state is rebuilt, tied to this resource and the given service; in-memory
  /// and removed descriptors are kept, so pending saves or deletes still reach the persist handler.
  /// </summary>
  private void UpdateSearchServiceOnChildProviders(IInsecureResourceService insecureResourceService) =>
    StoredFileDescriptor = StoredFileDescriptor.Match<IResourceStoredFileDescriptor>(
      inMemory => inMemory,
      _ => new SubResourceFile(this, insecureResourceService),
      removed => removed);

  /// <summary>
  /// Reports the pipelines created from the source's dimensions; dimensions with no created
  /// pipeline are skipped.
  /// </summary>
  public override IEnumerable<IResourcePointer> GetResourcePointers() => Data.KnownSourceDimensions.SourceDimensions.Select(d => d.CreatedPipeline).NotNull();

  /// <summary>
  /// Uses the nearest ModelResource ancestor's properties and throws ModelResourceNotFoundException
  /// if there is none, so SavedEvent and DeletedEvent fail for a data source outside a model.
  /// </summary>
  private ResourceProperties ModelResource => Properties.FindResourcePropertiesInAncestors<ModelResource>().Or(() => throw new ModelResourceNotFoundException());

  #region Persist Handling

  [InstancePerDependency(As = [typeof(IResourcePersistHandler<DataSourceResource>)])]
  public class DataSourceResourcePersistHandler : IResourcePersistHandler<DataSourceResource>
  {
    private readonly IInsecureResourceService _insecureResourceService;
    private readonly IResourceRepository _resourceRepository;

    public DataSourceResourcePersistHandler(IInsecureResourceService insecureResourceService, IResourceRepository resourceRepository)
    {
      _insecureResourceService = insecureResourceService;
      _resourceRepository = resourceRepository;
    }

    /// <summary>
    /// Refreshes the extended properties from the state, then settles the stored file. After this
    /// call the descriptor is always a sub-resource, whether the file was just saved, was already
    /// stored, or was deleted.
    /// </summary>
    public void HandlePersist(DataSourceResource resource)
    {
      resource.Properties.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>().UpdateFromData(resource.Data);

      resource.StoredFileDescriptor = resource.StoredFileDescriptor.Match(
        inMemory => HandleInMemoryPersist(inMemory, resource),
        subResource => HandleSubResourcePersist(subResource),
        removed => HandleRemovedPersist(removed, resource));
    }

    /// <summary>
    /// Saves the in-memory file as a child of the resource. Reusing the previous id makes
    /// SaveOrCreate target the earlier file resource's id instead of a new one.
    /// </summary>
    private IResourceStoredFileDescriptor HandleInMemoryPersist(InMemoryResourceFile file, DataSourceResource resource)
    {
      if (file.PreviousFileResourceId is not null)
      {
        file.Content.Id = file.PreviousFileResourceId.Value;
      }

      file.Content.Parent = resource;

      _resourceRepository.SaveOrCreate(file.Content);

      return new SubResourceFile(resource, _insecureResourceService);
    }

    private static IResourceStoredFileDescriptor HandleSubResourcePersist(ISubResourceFile file) => file;

    /// <summary>
    /// Deletes the earlier file resource if it can still be read; if it is already gone, nothing is
    /// deleted and the descriptor still becomes a sub-resource.
    /// </summary>
    private IResourceStoredFileDescriptor HandleRemovedPersist(RemovedStoredFile file, DataSourceResource resource)
    {
      var oldSubResource = _insecureResourceService.GetResourceForRead(file.PreviousFileResourceId);

      if (oldSubResource is not null)
      {
        _resourceRepository.Delete(oldSubResource);
      }

      return new SubResourceFile(resource, _insecureResourceService);
    }
  }

  #endregion

  #region Import/Paste Handling

  [SingleInstance(As = [typeof(IResourceImportOrPasteHandler<DataSourceResource>)])]
  public class DataSourceImportOrPasteHandler : IResourceImportOrPasteHandler<DataSourceResource>
  {
    private readonly IInsecureResourceService _insecureResourceService;

    public DataSourceImportOrPasteHandler(IInsecureResourceService insecureResourceService) => _insecureResourceService = insecureResourceService;

    /// <summary>
    /// Finds the model from the paste destination's ancestors, falling back to the resource's own
    /// ancestors, and throws if neither has one.
    /// </summary>
    public void OnPreImportOrPaste(DataSourceResource resource, PasteSource source, Resource? destinationRoot)
    {
      var modelResourcePropertiesProvider =
        new ModelSubResourcePropertiesProvider(
          new ModelResourceModelResourceProvider(
            destinationRoot.FindResourceInAncestors<ModelResource>(_insecureResourceService)
              .Or(() => GetModelResource(resource))),
          _insecureResourceService);

      // Scans the other data sources in that model, excluding this resource by id, for one whose
      // DomainId equals this state's id. For example, pasting a copy of data source X into X's own
      // model finds X with the same id, so the copy gets a new id and its properties are updated
      // to match.
      if (modelResourcePropertiesProvider.DataSources
        .Where(r => r.Id != resource.Id)
        .Select(p => p.ExtendedProperties.Value)
        .Cast<DataSourceResourceProperties>()
        .ToArray()
        .Any(p => p.DomainId == resource.Data.Id))
      {
        resource.Data.RegenerateId();
        resource.Properties.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>().DataSourceId = resource.Data.Id;

      }

      // Only copies get new generation ids, so a copied data source does not share the original's
      // cache regions; other paste sources keep them.
      if (source == PasteSource.Copy)
      {
        GenerateNewCacheRegions(resource);
      }
    }

    /// <summary>
    /// Rebinds the sub-resource descriptor to the handler's service once the paste is done; always
    /// reports true.
    /// </summary>
    public bool OnPostImportOrPaste(DataSourceResource resource, PasteSource source, ConflictResolution conflictResolution)
    {
      resource.UpdateSearchServiceOnChildProviders(_insecureResourceService);
      return true;
    }

    private ModelResource GetModelResource(DataSourceResource resource) =>
      resource.FindResourceInAncestors<ModelResource>(_insecureResourceService)
        .Or(() => throw new ModelResourceNotFoundException());

    private static void GenerateNewCacheRegions(DataSourceResource resource)
    {
      resource.Data.GlobalGenerationId = GlobalGenerationId.New();
      resource.Data.TablesGenerationId = TablesGenerationId.New();
    }
  }

  #endregion

  public IClientEvent SavedEvent() => new DataSourceSavedEvent(Id, Data.Id, ModelResource.Id);

  public IClientEvent DeletedEvent() => new DataSourceDeletedEvent(Id, Data.Id, ModelResource.Id);

  /// <summary>
  /// XmlIgnore keeps the descriptor out of XML serialization; the constructor and rebinding set it
  /// instead.
  /// </summary>
  [XmlIgnore]
  public IResourceStoredFileDescriptor StoredFileDescriptor { get; set; }

  protected override IJsonDataSerializer<IDataSourceState> JsonDataSerializer => DataSourceJsonDataSerializer.Instance;

  protected override object CreateNewExtendedResourceProperties() => new DataSourceResourceProperties();

  public override IPublishedResource CreatePublishedResource(IResourceTagsProvider tagsProvider) => PublishedDataSourceResource.CreatePublishedResource(this, tagsProvider);

  public Guid AuthenticationId { get; }

  IDataSourceState IModellerResource<IDataSourceState>.Data => Data;

  ResourceProperties IModellerResource<IDataSourceState>.Properties => Properties;
}

[InstancePerDependency(As = [
  typeof(IResourceOnLoadHandler<DataSourceResource>),
  typeof(IResourceOnLoadHandler<PublishedDataSourceResource>),
])]
public class DataSourceResourceOnLoadHandler : IResourceOnLoadHandler<DataSourceResource>, IResourceOnLoadHandler<PublishedDataSourceResource>
{
  private readonly IDataSourceSettingsUpgrader _dataSourceSettingsUpgrader;

  public DataSourceResourceOnLoadHandler(IDataSourceSettingsUpgrader dataSourceSettingsUpgrader) => _dataSourceSettingsUpgrader = dataSourceSettingsUpgrader;

  public void HandleOnLoad(DataSourceResource resource) => Upgrade(resource);

  public void HandleOnLoad(PublishedDataSourceResource resource) => Upgrade(resource);

  /// <summary>
  /// Blocks on the asynchronous upgrade so the load handler stays synchronous. Any exception is
  /// swallowed, so loading carries on.
  /// </summary>
  private void Upgrade(IDataSourceResource resource)
  {
    try
    {
      _dataSourceSettingsUpgrader.UpgradeSettings(resource).ConfigureAwait(false).GetAwaiter().GetResult();
    }
    catch (Exception)
    {
      // This can occur if the data source does not match the package name. It's now a mismatched data source because when we went to update it
      // we found an error with it, e.g. the SQL connection could not be made due to an access issue.
    }
  }
}

/// <summary>
/// Client event for a saved data source, adding the data source's own id to the resource and model
/// ids.
/// </summary>
[UsedInTypeScript]
public class DataSourceSavedEvent : ModelSubResourceEvent
{
  public DataSourceSavedEvent(Guid resourceId, Guid dataSourceId, Guid modelResourceId)
    : base(resourceId, modelResourceId) =>
    DataSourceId = dataSourceId;

  public Guid DataSourceId { get; }
}

[UsedInTypeScript]
public class DataSourceDeletedEvent : ModelSubResourceEvent
{
  public DataSourceDeletedEvent(Guid resourceId, Guid dataSourceId, Guid modelResourceId)
    : base(resourceId, modelResourceId) =>
    DataSourceId = dataSourceId;

  public Guid DataSourceId { get; }
}
