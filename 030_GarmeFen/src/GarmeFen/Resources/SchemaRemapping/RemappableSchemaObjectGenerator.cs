/*
 * Collects the cube members, hierarchies, levels and member properties that an axis, pivot-table
 * appearance settings and chart appearance settings refer to. Each one is wrapped in a remappable
 * object, paired with a replacer that can write a substitute back into the collection that holds
 * it. Most overloads flatten composite keys (tuples, cell and node addresses, member chains) into
 * a distinct member list and pass it to the private member mapper with one replacer for the whole
 * collection. Other overloads wrap each hierarchy, level or property directly, with a replacer per
 * element. Every call tags each object with the usage it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.CellSets.ExpandCollapses;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.CubeModel;
using GarmeFen.Resources.MissingMembers.Replacers;
using GarmeFen.Resources.MissingMembers.RemappableSchemaObjects;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.SchemaRemapping
{
    static class RemappableSchemaObjectGenerator
    {
        /// <summary>
        /// Gathers only the axis's collapse, expand, collapsed-hierarchy and subtotal-suppression
        /// lists, in that order, all tagged as Appearance.
        /// </summary>
        public static IEnumerable<IRemappableSchemaObject> GetNonQuerySchemaObjects(this Axis axis)
        {
            return

                axis.CollapsesList.GetSchemaObjects(SchemaObjectUsages.Appearance)
                .Concat(axis.ExpandsList.GetSchemaObjects(SchemaObjectUsages.Appearance))
                .Concat(axis.CollapsedHierarchies.GetSchemaObjects(SchemaObjectUsages.Appearance))
                .Concat(axis.SubtotalSuppressHierarchies.GetSchemaObjects(SchemaObjectUsages.Appearance))
                ;
        }

        /// <summary>
        /// The four style dictionaries take MergeStyleDictionaries as their two-value combiner; the
        /// member-property set is a hash set and takes no combiner.
        /// </summary>
        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this PivotTableAppearanceSettings settings)
        {
            return

                settings.CellStyles.GetSchemaObjects(SchemaObjectUsages.Appearance, ElementReplacer.MergeStyleDictionaries)
                .Concat(settings.HeaderStyles.GetSchemaObjects(SchemaObjectUsages.Appearance, ElementReplacer.MergeStyleDictionaries))
                .Concat(settings.HierarchyHeaderStyles.GetSchemaObjects(SchemaObjectUsages.Appearance, ElementReplacer.MergeStyleDictionaries))
                .Concat(settings.RowAndColumnStyles.GetSchemaObjects(SchemaObjectUsages.Appearance, ElementReplacer.MergeStyleDictionaries))
                .Concat(settings.MemberProperties.GetSchemaObjects(SchemaObjectUsages.Appearance))
            ;
        }

        /// <summary>
        /// Series and points take KeepExisting as their combiner, unlike the pivot-table styles;
        /// the selected-data collections go through the list overloads, which take no combiner.
        /// </summary>
        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this ChartAppearanceSettings settings)
        {
            return
                settings.Series.Series.GetSchemaObjects(SchemaObjectUsages.Appearance, ElementReplacer.KeepExisting)
                .Concat(settings.Points.Points.GetSchemaObjects(SchemaObjectUsages.Appearance, ElementReplacer.KeepExisting))
                .Concat(settings.SelectedData.MajorNodes.GetSchemaObjects(SchemaObjectUsages.Appearance))
                .Concat(settings.SelectedData.MinorNodes.GetSchemaObjects(SchemaObjectUsages.Appearance))
                .Concat(settings.SelectedData.Cells.GetSchemaObjects(SchemaObjectUsages.Appearance))
            ;
        }

        private static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this List<ChartCellSelection> cellSelections, SchemaObjectUsages usage)
        {
            // Each selection contributes the members of its cell tuple and both node tuples. For
            // selections (A, B, A) and (A, C, B), the list is [A, B, C]. Distinct makes a shared
            // member produce one object, and one replacer spans every selection in the list.
            var members = cellSelections.SelectMany(s => s.CellTuple.Members.Concat(s.NodeTuple1.Members).Concat(s.NodeTuple2.Members)).Distinct().ToList();
            return members.GetSchemaObjects(new ChartCellSelectionsReplacer(cellSelections), usage);
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects<TValue>(this IDictionary<IPelvazoMember, TValue> dictionary, SchemaObjectUsages usage, Func<TValue, TValue, TValue> mergeValues)
        {
            // Dictionary keys are already unique members, so no Distinct is needed; one replacer
            // built over the dictionary is shared by every key's object.
            return dictionary.Keys.GetSchemaObjects(new DictionaryKeyReplacer<IPelvazoMember, TValue>(dictionary, mergeValues), usage);
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects<TValue>(this IDictionary<CellAddress, TValue> dictionary, SchemaObjectUsages usage, Func<TValue, TValue, TValue> mergeValues)
        {
            // Keys are flattened to their members, so addresses (A, B) and (A, C) yield [A, B, C].
            // The replacer is handed the whole dictionary, not single keys.
            var members = dictionary.Keys.SelectMany(ca => ca.Members).Distinct().ToList();
            return members.GetSchemaObjects(new CellAddressKeyDictionaryReplacer<TValue>(dictionary, mergeValues), usage);
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects<TValue>(this IDictionary<NodeAddress, TValue> dictionary, SchemaObjectUsages usage, Func<TValue, TValue, TValue> mergeValues)
        {
            // Only the tuple of each node address is searched for members.
            var members = dictionary.Keys.SelectMany(na => na.Tuple.Members).Distinct().ToList();
            return members.GetSchemaObjects(new NodeAddressKeyDictionaryReplacer<TValue>(dictionary, mergeValues), usage);
        }

        public static IEnumerable<RemappablePelvazoHierarchy> GetSchemaObjects<TValue>(this IDictionary<IPelvazoHierarchy, TValue> dictionary, SchemaObjectUsages usage, Func<TValue, TValue, TValue> mergeValues )
        {
            // Hierarchy keys skip the cube and query-member filter. Because the replacer is built
            // inside Select, each key gets its own replacer, built again on every enumeration.
            return dictionary.Keys.Select(h => new RemappablePelvazoHierarchy(h, new DictionaryKeyReplacer<IPelvazoHierarchy, TValue>(dictionary, mergeValues), usage));
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects<TValue>(this IDictionary<PelvazoTuple, TValue> dictionary, SchemaObjectUsages usage, Func<TValue, TValue, TValue> mergeValues)
        {
            // Same flattening as the address overloads, but it reads the members of concrete tuple
            // keys.
            var members = dictionary.Keys.SelectMany(t => t.Members).Distinct().ToList();
            return members.GetSchemaObjects(new PelvazoTupleKeyDictionaryReplacer<TValue>(dictionary, mergeValues), usage);
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects<TValue>(this IDictionary<IPelvazoTuple, TValue> dictionary, SchemaObjectUsages usage, Func<TValue, TValue, TValue> mergeValues)
        {
            // Same as the concrete-tuple overload, for keys typed as the tuple interface, with the
            // matching replacer type.
            var members = dictionary.Keys.SelectMany(tuple => tuple.Members).Distinct().ToList();
            return members.GetSchemaObjects(new PelvazoTupleInterfaceKeyDictionaryReplacer<TValue>(dictionary, mergeValues), usage);
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this List<PelvazoTuple> tupleList, SchemaObjectUsages usage)
        {
            // Flattens every tuple in the list; one list replacer is shared by the resulting
            // member objects.
            var members = tupleList.SelectMany(tuple => tuple.Members).Distinct().ToList();
            return members.GetSchemaObjects(new PelvazoTupleListReplacer(tupleList), usage);
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this List<IPelvazoTuple> tupleList, SchemaObjectUsages usage)
        {
            var members = tupleList.SelectMany(tuple => tuple.Members).Distinct().ToList();
            return members.GetSchemaObjects(new PelvazoTupleInterfaceListReplacer(tupleList), usage);
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects<TValue>(this List<SerializableKeyValuePair<PelvazoTuple, TValue>> keyValuePairs, SchemaObjectUsages usage)
        {
            // Only the pair keys are searched; the values are left as they are.
            var members = keyValuePairs.SelectMany(pair => pair.Key.Members).Distinct().ToList();
            return members.GetSchemaObjects(new SerializableKeyValuePairListPelvazoTupleReplacer<TValue>(keyValuePairs), usage);
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this NTree<PartialTupleTreeNodeInfo> partialTupleTree, SchemaObjectUsages usage)
        {
            // A missing tree gives an empty sequence, not an exception.
            if( partialTupleTree == null ) return Enumerable.Empty<IRemappableSchemaObject>();
            // Walks the tree in pre-order and keeps only nodes whose member passes IsCubeMember.
            // Each node gets a replacer bound to that node, so a member that appears in two nodes
            // yields two objects.
            return
                partialTupleTree.PreOrder
                .Where(node => node.HasMember() && IsCubeMember(node.NodeValue.Member))
                .Select(node => new RemappablePelvazoMember(node.NodeValue.Member, new PartialTupleTreeNodeInfoReplacer(node), usage));
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects<TValue>(this IDictionary<PelvazoLevel, TValue> dictionary,SchemaObjectUsages usage, Func<TValue, TValue, TValue> mergeValues)
        {
            // Each level key gets its own replacer over the dictionary, and no member-style filter
            // applies.
            return dictionary.Keys.Select(level => new RemappablePelvazoLevel(level, new PelvazoLevelDictionaryKeyReplacer<TValue>(dictionary, mergeValues), usage));
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this HashSet<IPelvazoMemberProperty> hashSet, SchemaObjectUsages usage)
        {
            return hashSet.Select(memberProperty => CreateRemappablePelvazoMemberProperty(hashSet, memberProperty, usage));
        }

        private static IRemappableSchemaObject CreateRemappablePelvazoMemberProperty(HashSet<IPelvazoMemberProperty> hashSet, IPelvazoMemberProperty memberProperty, SchemaObjectUsages usage)
        {
            // The replacer is built per property but targets the shared set.
            var remapper = new HashSetElementReplacer<IPelvazoMemberProperty>(hashSet);

            // Whether the property is a system property is decided only by its name, which chooses
            // between the two wrapper types.
            if (!SystemMemberPropertiesHelper.IsSystemPropertyName(memberProperty.PropertyName))
                return new RemappablePelvazoMemberProperty(memberProperty, remapper, usage);
            else
                return new RemappableSystemMemberProperty(memberProperty, remapper, usage);
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this HashSet<IPelvazoHierarchy> hashSet, SchemaObjectUsages usage)
        {
            // A hash set needs no Distinct; each hierarchy gets its own replacer over the same
            // set.
            return hashSet.Select(memberProperty => new RemappablePelvazoHierarchy(memberProperty, new HashSetElementReplacer<IPelvazoHierarchy>(hashSet), usage));
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this List<IPelvazoMember> list, SchemaObjectUsages usage)
        {
            // Distinct collapses repeated members to one object each, and a new replacer over the
            // list is built per member. The IsCubeMember filter of the core mapper is not applied
            // here.
            return list.Distinct().Select(member => new RemappablePelvazoMember(member, new CollectionElementReplacer<IPelvazoMember>(list), usage));
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this List<IExpansion> list, SchemaObjectUsages usage)
        {
            // Each expansion builds its own schema object and is given the owning list, so it can
            // replace itself there.
            return list.Select(o => o.GetSchemaObject(list, usage));
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this List<IPelvazoHierarchy> list, SchemaObjectUsages usage)
        {
            return list.Distinct().Select(hierarchy => new RemappablePelvazoHierarchy(hierarchy, new CollectionElementReplacer<IPelvazoHierarchy>(list), usage));
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this HashSet<MemberChain> memberChains, SchemaObjectUsages usage)
        {
            // Members are pooled across all chains before Distinct, so a member shared by chains
            // yields one object.
            var members = memberChains.SelectMany(chain => chain.Members).Distinct().ToList();
            return members.GetSchemaObjects(new MemberChainHashSetReplacer(memberChains), usage);
        }

        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this HashSet<PelvazoTuple> hashSet, SchemaObjectUsages usage)
        {
            var members = hashSet.SelectMany(tuple => tuple.Members).Distinct().ToList();
            // One hash-set replacer covers all members of every tuple in the set.
            return members.GetSchemaObjects(new PelvazoTupleHashSetReplacer(hashSet), usage);
        }

        /// <summary>
        /// Core member mapper: cube members become RemappablePelvazoMember, query members become
        /// RemappableQueryMemberHierarchy, and anything else (including null) maps to null and is
        /// dropped by NotNull, so the result never contains null entries.
        /// </summary>
        private static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this IEnumerable<IPelvazoMember> pelvazoMembers, IElementReplacer<IPelvazoMember> replacer, SchemaObjectUsages usage)
        {
            return
                pelvazoMembers.Select<IPelvazoMember, IRemappableSchemaObject>(member =>
                {
                    // The cube check comes first but already rejects QueryMember, so a query
                    // member always reaches the second branch.
                    if (IsCubeMember(member))
                        return new RemappablePelvazoMember(member, replacer, usage);
                    if (member is QueryMember queryMember)
                        return new RemappableQueryMemberHierarchy(queryMember, replacer, usage);
                    return null;
                })
                .NotNull();
        }

        private static bool IsCubeMember(IPelvazoMember member)
        {
            // A member counts as a cube member only if it is non-null, not a QueryMember, and its
            // unique name is not one that QueryPart recognises.
            return member != null && !(member is QueryMember) && !QueryPart.IsPelvazoMemberUniqueName(member.UniqueName);
        }

        /// <summary>
        /// Only the From and To dates are returned, as Selection usage, and each only when it is a
        /// cube member. The replacer writes the new member back to the slice group, so the remapped
        /// value must be a PelvazoMember or the cast throws.
        /// </summary>
        public static IEnumerable<IRemappableSchemaObject> GetSelectionSchemaObjects(DateRangeSliceGroup dateRangeSliceGroup)
        {
            // As an iterator, the method does nothing until it is enumerated, so both dates are
            // read and checked at that time. Each lambda captures the slice group and assigns to
            // its current property.
            if(IsCubeMember(dateRangeSliceGroup.FromDate))
                yield return new RemappablePelvazoMember(dateRangeSliceGroup.FromDate, new ReferenceReplacer<IPelvazoMember>(remapped => dateRangeSliceGroup.FromDate = (PelvazoMember)remapped), SchemaObjectUsages.Selection);
            if (IsCubeMember(dateRangeSliceGroup.ToDate))
                yield return new RemappablePelvazoMember(dateRangeSliceGroup.ToDate, new ReferenceReplacer<IPelvazoMember>(remapped => dateRangeSliceGroup.ToDate = (PelvazoMember)remapped), SchemaObjectUsages.Selection);
        }
    }
}
