/*
 * Holds the model server mappings for a group of resources and forwards a remap request to the
 * mapping whose resource id matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

#nullable enable

namespace GarmeFen.Resources.ImportExport
{
  [Serializable]
  public class ModelServerMappingSet
  {
    private readonly List<ModelServerMapping> _mappings;

    public ModelServerMappingSet(IEnumerable<ModelServerMapping> mappings)
    {
      // Copies the sequence once, so a lazy query passed in is evaluated here and later changes to
      // its source are not seen.
      _mappings = mappings.ToList();
    }

    public IReadOnlyCollection<ModelServerMapping> Mappings => _mappings;

    /// <summary>
    /// First throws InvalidOperationException when no mapping has this resource id; if several
    /// share it, only the first is remapped.
    /// </summary>
    public void MapServer(Guid resourceId, Guid modelServerId, IResourceRepository resourceRepository) =>
      _mappings.First(m => m.ResourceId == resourceId).MapToServer(modelServerId, resourceRepository);

    #region Serialization Properties

    [ForXmlSerializationOnly]
    public ModelServerMappingSet()
    {
      _mappings = new List<ModelServerMapping>();
    }

    /// <summary>
    /// There is no setter, so deserialization has to fill the list that the parameterless
    /// constructor created.
    /// </summary>
    public List<ModelServerMapping> SerializedMappings
    {
      [ForXmlSerializationOnly]
      get => _mappings;
    }

    #endregion
  }
}
