/*
 * Pairs one resource reference with a model server name and id recorded for it, and lets that
 * resource be pointed at a different model server. MapToServer is the only path that changes the
 * server: it stores the new id, asks the writable resource to remap itself, then saves it through
 * the repository. The cast inside it holds only for resources that implement
 * IRequiresAModelServer, which the factory ensures by filtering. The parameterless constructor and
 * the Serialized properties let XML serialization round-trip all three fields, with the resource
 * reference wrapped in SerializableUnknownType.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Attributes;
using Pelvazo.Serialization;

#nullable enable

namespace GarmeFen.Resources.ImportExport
{
  [Serializable]
  public class ModelServerMapping
  {
    private IResourceReference _resource;
    private string? _originalModelServerName;
    private Guid? _modelServerResourceId;

    public ModelServerMapping(IResourceReference resource, string? originalModelServerName, Guid? modelServerId)
    {
      _resource = resource;
      _originalModelServerName = originalModelServerName;
      _modelServerResourceId = modelServerId;
    }

    /// <summary>
    /// Null when the resource has no Name.
    /// </summary>
    public string ResourceName => _resource.Name?.Value;

    public Guid ResourceId => _resource.Id;

    public Guid? ModelServerResourceId => _modelServerResourceId;

    public string? OriginalModelServerName => _originalModelServerName;

    public void MapToServer(Guid modelServerId, IResourceRepository resourceRepository)
    {
      // The id is stored before the remap and save, so if the cast or the save throws, this
      // mapping already reports the new server id.
      _modelServerResourceId = modelServerId;
      ((IRequiresAModelServer)_resource.ResourceForWrite).RemapModelServer(modelServerId);
      resourceRepository.SystemSaveOrCreate(_resource.ResourceForWrite);
    }

    #region Serialization Properties

    [ForXmlSerializationOnly]
    public ModelServerMapping()
    {
    }

    /// <summary>
    /// Serializable IResourceReference wrapper property. For xml serialization only.
    /// </summary>
    public SerializableUnknownType<IResourceReference> SerializedResourceReference
    {
      [ForXmlSerializationOnly]
      get => new SerializableUnknownType<IResourceReference>(_resource);
      [ForXmlSerializationOnly]
      set => _resource = value.Value;
    }

    public string? SerializedModelServerName
    {
      [ForXmlSerializationOnly]
      get => OriginalModelServerName;
      [ForXmlSerializationOnly]
      set => _originalModelServerName = value;
    }

    public Guid? SerializedModelServerResourceId
    {
      [ForXmlSerializationOnly]
      get => _modelServerResourceId;
      [ForXmlSerializationOnly]
      set => _modelServerResourceId = value;
    }

    #endregion
  }
}
