/*
 * Base for remap nodes that identify a cube object by its unique name and can hold a replacement
 * name plus a hierarchy name. SetUniqueName records the new name, refreshes caption and
 * description from the cube object found under it, then pushes a prefix rewrite down to the
 * children, which follow implicitly unless they were set explicitly themselves. Clearing resets
 * the node and then its children, and ApplyMappingTo hands the old and new names to a schema
 * object. Operations that change a node return that node first, followed by the nodes reported
 * from its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.MissingMembers
{
  [Serializable]
  public abstract class UniqueNameNode : SchemaRemapNode
  {
    protected class RemappedUniqueNames
    {
      public string UniqueName;
      public string HierarchyUniqueName;
    }

    private string _uniqueName;
    private string _mappedUniqueName;
    private string _mappedHierarchyUniqueName;
    /// <summary>
    /// Marks a name given directly through SetUniqueName; such a node ignores prefix rewrites
    /// cascading from its parent and survives ClearImplicitMapping.
    /// </summary>
    private bool _isMappedExplicitly;

    protected UniqueNameNode([NotNull] string uniqueName, [CanBeNull] string caption, [CanBeNull] string description,
      SchemaObjectUsages usage) : base(caption, description, usage)
    {
      if (uniqueName == null) throw new ArgumentNullException("uniqueName");

      _uniqueName = uniqueName;
    }

    public override string OriginalCaption
    {
      // With no caption, falls back to the name part that UniqueNameHelper trims out of the unique
      // name.
      get { return base.OriginalCaption ?? UniqueNameHelper.TrimToName(_uniqueName); }
    }

    public override string OriginalDescription
    {
      get
      {
        return ImportResourceText.Label_UniqueName_Description.FormatWith(
          _uniqueName, base.OriginalDescription);
      }
    }

    protected string UniqueName
    {
      get { return _uniqueName; }
    }

    #region Checking existance

    public override bool OriginalExistsInCube(ICubeDefinition cubeDef)
    {
      return ExistsInCube(cubeDef, UniqueName);
    }

    public override bool MappedExistsInCube(ICubeDefinition cubeDef)
    {
      return ExistsInCube(cubeDef, _mappedUniqueName ?? UniqueName);
    }

    protected virtual bool ExistsInCube(ICubeDefinition cubeDef, string uniqueName)
    {
      IUniqueNameCubeObject cubeObj = GetCubeObject(cubeDef, uniqueName);
      // Requires the looked-up object to carry exactly this name and the cube definition to
      // confirm it as well.
      return cubeObj != null && cubeObj.UniqueName == uniqueName && cubeDef.ExistsInCube(uniqueName);
    }

    protected abstract IUniqueNameCubeObject GetCubeObject(ICubeDefinition cubeDef, string mappedUniqueName);

    #endregion

    #region Mapping support

    public override IReadOnlyList<SchemaRemapNode> SetUniqueName(string newUniqueName, string newHierarchy, ICubeDefinition cubeDef)
    {
      _mappedUniqueName = newUniqueName;
      _mappedHierarchyUniqueName = newHierarchy;

      UpdateMappedCaptionAndDescription(cubeDef);

      _isMappedExplicitly = true;

      return RemapChildUniqueNames(cubeDef);
    }

    public override IReadOnlyList<SchemaRemapNode> RemapUniqueName(string oldUniqueNamePrefix,
      string newUniqueNamePrefix, string newHierarchy, ICubeDefinition cubeDef)
    {
      // Ordinal prefix match: a node whose name does not start with the parent's old name is left
      // as it is and reports nothing.
      if (_isMappedExplicitly || !UniqueName.StartsWith(oldUniqueNamePrefix, StringComparison.Ordinal))
      {
        return new List<SchemaRemapNode>();
      }
      
      var remappedUniqueNames = RemapUniqueNames(oldUniqueNamePrefix, newUniqueNamePrefix, newHierarchy);

      _mappedUniqueName = remappedUniqueNames.UniqueName;
      _mappedHierarchyUniqueName = remappedUniqueNames.HierarchyUniqueName;

      UpdateMappedCaptionAndDescription(cubeDef);

      return RemapChildUniqueNames(cubeDef);
    }

    protected virtual RemappedUniqueNames RemapUniqueNames(
      string oldUniqueNamePrefix, string newUniqueNamePrefix, string newHierarchy)
    {
      // For example, old prefix [Geo].[Region] and new prefix [Place].[Area] turn
      // [Geo].[Region].[North] into [Place].[Area].[North], while the hierarchy is taken as given.
      string newUniqueName = newUniqueNamePrefix + UniqueName.Substring(oldUniqueNamePrefix.Length);

      return new RemappedUniqueNames {UniqueName = newUniqueName, HierarchyUniqueName = newHierarchy};
    }

    private List<SchemaRemapNode> RemapChildUniqueNames(ICubeDefinition cubeDef)
    {
      // Passes this node's original and mapped names as the prefix pair, so each child rewrites
      // the same leading part of its own name.
      return this.ToEnumerable()
        .Concat(Children.SelectMany(c => c.RemapUniqueName(UniqueName, _mappedUniqueName, _mappedHierarchyUniqueName, cubeDef)))
        .ToList();
    }

    public override IReadOnlyList<SchemaRemapNode> ClearMapping()
    {
      if (!IsMapped)
      {
        return new List<SchemaRemapNode>();
      }

      _mappedUniqueName = null;
      _mappedHierarchyUniqueName = null;
      _isMappedExplicitly = false;

      // Calls the base update with null directly, skipping the cube lookup because there is no
      // mapped name left to look up.
      base.UpdateMappedCaptionAndDescription(null);

      return this.ToEnumerable().Concat(ClearChildMappings()).ToList();
    }

    protected override IReadOnlyList<SchemaRemapNode> ClearImplicitMapping()
    {
      // Explicit mappings are kept; only names inherited from a parent's rewrite are cleared.
      if (_isMappedExplicitly)
      {
         return new List<SchemaRemapNode>();
      }

      return ClearMapping();
    }

    private void UpdateMappedCaptionAndDescription(ICubeDefinition cubeDef)
    {
      base.UpdateMappedCaptionAndDescription(GetCubeObject(cubeDef, _mappedUniqueName));
    }

    public override bool ApplyMappingTo(IRemappableSchemaObject schemaObject, ICubeDefinition cubeDef)
    {
      // An unmapped node returns false without touching the schema object.
      return IsMapped
        && schemaObject.RemapUniqueName(UniqueName, _mappedUniqueName, _mappedHierarchyUniqueName, cubeDef);
    }

    public override bool ApplyRemoveTo(IRemappableSchemaObject schemaObject)
    {
      return schemaObject.RemoveUniqueName(UniqueName);
    }

    #endregion

    #region overrides

    public override bool Equals(object obj)
    {
      // Equality needs the same runtime type as well as the same unique name, so two different
      // subclasses sharing a name are unequal.
      return obj.IfIs((UniqueNameNode other) => other.GetType() == GetType() && HasSameUniqueName(other));
    }

    protected bool HasSameUniqueName(UniqueNameNode other)
    {
      return other.UniqueName == UniqueName;
    }


    public override int GetHashCode()
    {
      // Guards against the name still being unset after the parameterless serialization
      // constructor.
      return (UniqueName ?? string.Empty).GetHashCode();
    }

    #endregion

    protected override string ComparisonString
    {
      get { return UniqueName; }
    }

    public override bool IsMapped
    {
      // A node counts as mapped only when a mapped name exists; a hierarchy name alone does not
      // count.
      get { return _mappedUniqueName != null; }
    }

    [ForXmlSerializationOnly]
    protected UniqueNameNode()
    {
    }

    [XmlElement("UniqueName")]
    public string SerializedUniqueName
    {
      [ForXmlSerializationOnly]
      get { return UniqueName; }
      [ForXmlSerializationOnly]
      set { _uniqueName = value; }
    }

    public string MappedUniqueName
    {
      [ForXmlSerializationOnly]
      get { return _mappedUniqueName; }
      [ForXmlSerializationOnly]
      set { _mappedUniqueName = value; }
    }

    public string MappedHierarchyUniqueName
    {
      [ForXmlSerializationOnly]
      get { return _mappedHierarchyUniqueName; }
      [ForXmlSerializationOnly]
      set { _mappedHierarchyUniqueName = value; }
    }

    /// <summary>
    /// Serializing the flag keeps explicit mappings explicit after a reload, so later prefix
    /// rewrites still skip them.
    /// </summary>
    public bool IsMappedExplicitly
    {
      [ForXmlSerializationOnly]
      get { return _isMappedExplicitly; }
      [ForXmlSerializationOnly]
      set { _isMappedExplicitly = value; }
    }
  }
}
