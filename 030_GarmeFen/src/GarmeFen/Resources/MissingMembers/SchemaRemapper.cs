/*
 * Maps a remap node onto a chosen query part by dispatching on the part's schema type through a
 * visitor. Each visitor case hands the part's name to the node: measure groups by group name,
 * member properties by level and property name, and every other kind by unique name together with
 * a hierarchy name. Remap returns the node's own list of affected nodes unchanged, and
 * ClearMapping does the same for the nodes it cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.MissingMembers
{
  public class SchemaRemapper
  {
    public IEnumerable<SchemaRemapNode> Remap(SchemaRemapNode schemaNode, IQueryPart destinationPart,
      ICubeDefinition cubeDef)
    {
      if (schemaNode == null) throw new ArgumentNullException("schemaNode");
      if (destinationPart == null) throw new ArgumentNullException("destinationPart");
      if (cubeDef == null) throw new ArgumentNullException("cubeDef");

      var visitor = new SchemaRemappingVisitor(schemaNode, cubeDef);
      // The cast throws InvalidCastException when the destination part does not implement
      // ISchemaPart.
      return ((ISchemaPart)destinationPart).Accept(visitor);
    }

    public IEnumerable<SchemaRemapNode> ClearMapping(SchemaRemapNode schemaNode)
    {
      return schemaNode.ClearMapping();
    }

    private class SchemaRemappingVisitor : ISchemaPartVisitor<IEnumerable<SchemaRemapNode>>
    {
      private SchemaRemapNode _node;
      private ICubeDefinition _cubeDef;

      public SchemaRemappingVisitor(SchemaRemapNode node, ICubeDefinition cubeDef)
      {
        _node = node;
        _cubeDef = cubeDef;
      }

      public IEnumerable<SchemaRemapNode> MeasureGroup(MeasureGroup schemaPart)
      {
        return _node.SetMeasureGroup(schemaPart.MeasureGroupName, _cubeDef);
      }

      public IEnumerable<SchemaRemapNode> Measure(Measure schemaPart)
      {
        // Measures have no hierarchy of their own, so the fixed [Measures] name is passed as the
        // hierarchy.
        return _node.SetUniqueName(schemaPart.UniqueName, "[Measures]", _cubeDef);
        
      }

      public IEnumerable<SchemaRemapNode> Dimension(Dimension schemaPart)
      {
        // Single() throws unless the part reports exactly one dimensionality entry, and that entry
        // becomes the new hierarchy name.
        return _node.SetUniqueName(schemaPart.UniqueName, schemaPart.Dimensionality.Single(), _cubeDef);
      }

      public IEnumerable<SchemaRemapNode> Hierarchy(Hierarchy schemaPart)
      {
        // A hierarchy is its own hierarchy, so its unique name is passed twice, the same as for
        // attributes below.
        return _node.SetUniqueName(schemaPart.UniqueName, schemaPart.UniqueName, _cubeDef);
      }

      public IEnumerable<SchemaRemapNode> DimensionAttribute(DimensionAttribute schemaPart)
      {
        return _node.SetUniqueName(schemaPart.UniqueName, schemaPart.UniqueName, _cubeDef);
      }

      public IEnumerable<SchemaRemapNode> Level(Level schemaPart)
      {
        return _node.SetUniqueName(schemaPart.UniqueName, schemaPart.Dimensionality.Single(), _cubeDef);
      }

      public IEnumerable<SchemaRemapNode> NamedSet(NamedSet schemaPart)
      {
        return _node.SetUniqueName(schemaPart.UniqueName, schemaPart.Dimensionality.Single(), _cubeDef);
      }

      public IEnumerable<SchemaRemapNode> Member(Member schemaPart)
      {
        return _node.SetUniqueName(schemaPart.UniqueName, schemaPart.Dimensionality.Single(), _cubeDef);
      }

      public IEnumerable<SchemaRemapNode> MemberProperty(MemberProperty schemaPart)
      {
        return _node.SetMemberProperty(schemaPart.LevelUniqueName, schemaPart.PropertyName, _cubeDef);
      }
    }
  }
}
