/*
 * Turns axes, appearance tables, tuple and member collections, expansions, partial tuple trees and
 * date ranges into remappable references. Most overloads gather the members held by their keys or
 * items and keep only QueryMember instances through QueryMembers. Each kept member is paired with
 * a replacer built over the whole container, so a later remapping step can write a changed member
 * back. Composite inputs such as an axis or appearance settings concatenate the results of simpler
 * overloads. The results are deferred LINQ sequences or iterators, so the containers are read when
 * the sequence is enumerated, not when a method is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Uniques;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.MissingMembers.Replacers;
using GarmeFen.Resources.SchemaRemapping;
using GarmeFen.Resources.Slicers;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UniqueRemapping;
using Pelvazo.Collections.Trees;
using Pelvazo.Collections;
using Pelvazo.XpressionGrid;

#nullable disable
namespace GarmeFen.Resources.Query
{
  public static class QueryPartReferenceGenerator
  {
    /// <summary>
    /// Covers both tuple lists of an axis; the collapse references come first, then the expand
    /// references.
    /// </summary>
    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this Axis axis)
    {
      // The casts to IList<IPelvazoTuple> make both calls bind to the interface-tuple list
      // overload, so the replacers wrap the axis's own lists.
      return GetQueryPartReferences((IList<Pelvazo.Query.CubeModel.IPelvazoTuple>) axis.CollapsesList).Concat<IRemappableReference>(GetQueryPartReferences((IList<Pelvazo.Query.CubeModel.IPelvazoTuple>) axis.ExpandsList));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this IEnumerable<Pelvazo.Query.ConnectionQueryPart> connectionQueryParts)
    {
      // Only the QueryPart of each connection part is passed on; the connection wrapper itself is
      // not part of the references.
      return CoreQueryPartReferenceGenerator.GetQueryPartReferences(connectionQueryParts.Select<Pelvazo.Query.ConnectionQueryPart, IQueryPart>((Func<Pelvazo.Query.ConnectionQueryPart, IQueryPart>) (connectionQueryPart => connectionQueryPart.QueryPart)));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this PivotTableAppearanceSettings settings)
    {
      // The casts pick the overload by key type: cell styles and row/column styles go to the
      // CellAddress overload, and header styles go to the NodeAddress overload. All three pass
      // MergeStyleDictionaries as the merge function.
      return QueryPartReferenceGenerator.GetQueryPartReferences<SerializableDictionary<StyleProperty, string>>((IDictionary<CellAddress, SerializableDictionary<StyleProperty, string>>) settings.CellStyles, new Func<SerializableDictionary<StyleProperty, string>, SerializableDictionary<StyleProperty, string>, SerializableDictionary<StyleProperty, string>>(ElementReplacer.MergeStyleDictionaries)).Concat<IRemappableReference>(QueryPartReferenceGenerator.GetQueryPartReferences<SerializableDictionary<StyleProperty, string>>((IDictionary<NodeAddress, SerializableDictionary<StyleProperty, string>>) settings.HeaderStyles, new Func<SerializableDictionary<StyleProperty, string>, SerializableDictionary<StyleProperty, string>, SerializableDictionary<StyleProperty, string>>(ElementReplacer.MergeStyleDictionaries))).Concat<IRemappableReference>(QueryPartReferenceGenerator.GetQueryPartReferences<SerializableDictionary<StyleProperty, string>>((IDictionary<CellAddress, SerializableDictionary<StyleProperty, string>>) settings.RowAndColumnStyles, new Func<SerializableDictionary<StyleProperty, string>, SerializableDictionary<StyleProperty, string>, SerializableDictionary<StyleProperty, string>>(ElementReplacer.MergeStyleDictionaries)));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this Charts.ChartAppearanceSettings settings)
    {
      // Unlike the pivot style tables, both chart tables pass KeepExisting<T> as the merge
      // function. The series table is keyed by tuple and the point table by cell address.
      return QueryPartReferenceGenerator.GetQueryPartReferences<Charts.SeriesAppearance>((IDictionary<IPelvazoTuple, Charts.SeriesAppearance>) settings.Series.Series, new Func<Charts.SeriesAppearance, Charts.SeriesAppearance, Charts.SeriesAppearance>(ElementReplacer.KeepExisting<Charts.SeriesAppearance>)).Concat<IRemappableReference>(QueryPartReferenceGenerator.GetQueryPartReferences<Charts.PointAppearance>((IDictionary<CellAddress, Charts.PointAppearance>) settings.Points.Points, new Func<Charts.PointAppearance, Charts.PointAppearance, Charts.PointAppearance>(ElementReplacer.KeepExisting<Charts.PointAppearance>)));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences<TValue>(
      this IDictionary<IPelvazoMember, TValue> dictionary,
      Func<TValue, TValue, TValue> mergeValues)
    {
      // The keys are members themselves and dictionary keys are unique, so no Distinct is needed
      // here. Each kept key gets its own DictionaryKeyReplacer that is built over the whole
      // dictionary and the given merge function.
      return QueryMembers(dictionary.Keys).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new DictionaryKeyReplacer<IPelvazoMember, TValue>(dictionary, mergeValues))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this IDictionary<IPelvazoMember, List<Guid>> dictionary)
    {
      // No QueryMember filter and no Distinct are applied here. Every Guid in every list yields a
      // reference whose replacer is bound to the list that holds it, so a Guid listed twice yields
      // two references.
      return dictionary.Values.SelectMany<List<Guid>, RemappableGuid>((Func<List<Guid>, IEnumerable<RemappableGuid>>) (l => l.Select<Guid, RemappableGuid>((Func<Guid, RemappableGuid>) (guid => new RemappableGuid(guid, (IElementReplacer<Guid>) new CollectionElementReplacer<Guid>(l))))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences<TValue>(
      this IDictionary<CellAddress, TValue> dictionary,
      Func<TValue, TValue, TValue> mergeValues)
    {
      // Members are flattened from all cell addresses and deduplicated before filtering. For
      // example, keys (A,B) and (A,C) yield references for A, B and C, and each one holds its own
      // replacer over the same dictionary.
      return QueryMembers(dictionary.Keys.SelectMany<CellAddress, IPelvazoMember>((Func<CellAddress, IEnumerable<IPelvazoMember>>) (cellAddress => cellAddress.Members)).Distinct<IPelvazoMember>()).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new CellAddressKeyDictionaryReplacer<TValue>(dictionary, mergeValues))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences<TValue>(
      this IDictionary<NodeAddress, TValue> dictionary,
      Func<TValue, TValue, TValue> mergeValues)
    {
      // This matches the cell-address overload, except that the members come from each node
      // address's Tuple.
      return QueryMembers(dictionary.Keys.SelectMany<NodeAddress, IPelvazoMember>((Func<NodeAddress, IEnumerable<IPelvazoMember>>) (nodeAddress => nodeAddress.Tuple.Members)).Distinct<IPelvazoMember>()).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new NodeAddressKeyDictionaryReplacer<TValue>(dictionary, mergeValues))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences<TValue>(
      this IDictionary<IPelvazoTuple, TValue> dictionary,
      Func<TValue, TValue, TValue> mergeValues)
    {
      // This serves dictionaries keyed by the tuple interface. The PelvazoTuple-keyed overload
      // below differs only in key type and replacer class, so the static key type of the argument
      // decides which replacer is used.
      return QueryMembers(dictionary.Keys.SelectMany<IPelvazoTuple, IPelvazoMember>((Func<IPelvazoTuple, IEnumerable<IPelvazoMember>>) (tuple => tuple.Members)).Distinct<IPelvazoMember>()).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new PelvazoTupleInterfaceKeyDictionaryReplacer<TValue>(dictionary, mergeValues))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences<TValue>(
      this IDictionary<PelvazoTuple, TValue> dictionary,
      Func<TValue, TValue, TValue> mergeValues)
    {
      // The concrete-tuple counterpart of the overload above, with a
      // PelvazoTupleKeyDictionaryReplacer.
      return QueryMembers(dictionary.Keys.SelectMany<PelvazoTuple, IPelvazoMember>((Func<PelvazoTuple, IEnumerable<IPelvazoMember>>) (tuple => tuple.Members)).Distinct<IPelvazoMember>()).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new PelvazoTupleKeyDictionaryReplacer<TValue>(dictionary, mergeValues))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this IList<PelvazoTuple> tupleList)
    {
      // A member shared by several tuples in the list yields one reference, because Distinct runs
      // before QueryMembers.
      return QueryMembers(tupleList.SelectMany<PelvazoTuple, IPelvazoMember>((Func<PelvazoTuple, IEnumerable<IPelvazoMember>>) (tuple => tuple.Members)).Distinct<IPelvazoMember>()).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new PelvazoTupleListReplacer(tupleList))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this IList<IPelvazoTuple> tupleList)
    {
      // The axis overload reaches this method for its collapse and expand lists.
      return QueryMembers(tupleList.SelectMany<IPelvazoTuple, IPelvazoMember>((Func<IPelvazoTuple, IEnumerable<IPelvazoMember>>) (tuple => tuple.Members)).Distinct<IPelvazoMember>()).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new PelvazoTupleInterfaceListReplacer(tupleList))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this HashSet<PelvazoTuple> hashSet)
    {
      // The order of the yielded references follows the set's enumeration order.
      return QueryMembers(hashSet.SelectMany<PelvazoTuple, IPelvazoMember>((Func<PelvazoTuple, IEnumerable<IPelvazoMember>>) (tuple => tuple.Members)).Distinct<IPelvazoMember>()).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new PelvazoTupleHashSetReplacer(hashSet))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this HashSet<MemberChain> hashSet)
    {
      // Members are taken from every chain and deduplicated, so a member that appears in many
      // chains is remapped through one reference.
      return QueryMembers(hashSet.SelectMany<MemberChain, IPelvazoMember>((Func<MemberChain, IEnumerable<IPelvazoMember>>) (memberChain => memberChain.Members)).Distinct<IPelvazoMember>()).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new MemberChainHashSetReplacer(hashSet))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this List<IPelvazoMember> collection)
    {
      // Distinct drops repeated entries, so a member that appears twice in the list yields one
      // reference.
      return QueryMembers(collection.Distinct<IPelvazoMember>()).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new CollectionElementReplacer<IPelvazoMember>(collection))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this List<GarmeFen.Resources.CellSets.ExpandCollapses.IExpansion> collection)
    {
      // No Distinct is applied, so two expansions on the same cube object yield two references.
      // Expansions whose object is not a QueryMember are dropped by QueryMembers.
      return QueryMembers(collection.Select<GarmeFen.Resources.CellSets.ExpandCollapses.IExpansion, Pelvazo.Query.CubeModel.IUniqueNameCubeObject>((Func<GarmeFen.Resources.CellSets.ExpandCollapses.IExpansion, Pelvazo.Query.CubeModel.IUniqueNameCubeObject>) (expansion => expansion.UniqueNameCubeObject))).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new ExpansionCollectionReplacer(collection))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences<TValue>(
      this IList<SerializableKeyValuePair<PelvazoTuple, TValue>> keyValuePairs)
    {
      // Only the pair keys are scanned; the values of type TValue are never inspected.
      return QueryMembers(keyValuePairs.SelectMany<SerializableKeyValuePair<PelvazoTuple, TValue>, IPelvazoMember>((Func<SerializableKeyValuePair<PelvazoTuple, TValue>, IEnumerable<IPelvazoMember>>) (pair => pair.Key.Members)).Distinct<IPelvazoMember>()).Select<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>((Func<Pelvazo.Olap.Query.QueryMember, RemappableQueryMember>) (member => new RemappableQueryMember(member, (IElementReplacer<IPelvazoMember>) new SerializableKeyValuePairListPelvazoTupleReplacer<TValue>(keyValuePairs))));
    }

    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      this NTree<PartialTupleTreeNodeInfo> partialTupleTree)
    {
      // A null tree yields an empty sequence instead of throwing.
      if (partialTupleTree == null)
        return Enumerable.Empty<IRemappableReference>();
      // Nodes are visited in pre-order, and only nodes that hold a QueryMember are kept. Unlike
      // the collection overloads, each reference's replacer is bound to its own node, and there is
      // no Distinct, so the same member on two nodes yields two references.
      return (IEnumerable<IRemappableReference>) partialTupleTree.PreOrder.Where<NTreeNode<PartialTupleTreeNodeInfo>>((Func<NTreeNode<PartialTupleTreeNodeInfo>, bool>) (node => node.HasMember() && node.NodeValue.Member is Pelvazo.Olap.Query.QueryMember)).Select<NTreeNode<PartialTupleTreeNodeInfo>, RemappableQueryMember>((Func<NTreeNode<PartialTupleTreeNodeInfo>, RemappableQueryMember>) (node => new RemappableQueryMember((Pelvazo.Olap.Query.QueryMember) node.NodeValue.Member, (IElementReplacer<IPelvazoMember>) new PartialTupleTreeNodeInfoReplacer(node))));
    }

    /// <summary>
    /// This is not an extension method. As an iterator it reads FromDate and ToDate only when
    /// enumerated, and it yields zero, one or two references.
    /// </summary>
    public static IEnumerable<IRemappableReference> GetQueryPartReferences(
      DateRangeSliceGroup dateRangeSliceGroup)
    {
      // The setter casts the remapped member to PelvazoMember, so a replacer that supplies any
      // other IPelvazoMember type throws InvalidCastException here.
      if (dateRangeSliceGroup.FromDate is Pelvazo.Olap.Query.QueryMember fromDate)
        yield return (IRemappableReference) new RemappableQueryMember(fromDate, (IElementReplacer<IPelvazoMember>) new ReferenceReplacer<IPelvazoMember>((Action<IPelvazoMember>) (remapped => dateRangeSliceGroup.FromDate = (PelvazoMember) remapped)));
      // The ToDate reference is yielded after the FromDate reference and follows the same pattern.
      if (dateRangeSliceGroup.ToDate is Pelvazo.Olap.Query.QueryMember toDate)
        yield return (IRemappableReference) new RemappableQueryMember(toDate, (IElementReplacer<IPelvazoMember>) new ReferenceReplacer<IPelvazoMember>((Action<IPelvazoMember>) (remapped => dateRangeSliceGroup.ToDate = (PelvazoMember) remapped)));
    }

    /// <summary>
    /// OfType keeps only QueryMember instances and skips null elements, so every overload that uses
    /// this helper ignores other cube objects and null entries.
    /// </summary>
    private static IEnumerable<Pelvazo.Olap.Query.QueryMember> QueryMembers(
      this IEnumerable<IUniqueNameCubeObject> uniqueNameCubeObjects)
    {
      return uniqueNameCubeObjects.OfType<Pelvazo.Olap.Query.QueryMember>();
    }
  }
}
