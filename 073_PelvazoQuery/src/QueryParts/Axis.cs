/*
 * Represents one query axis as a wrapper around a SetList. The axis name, dimensionality and
 * dynamic dimensionality are all read from and written to that list, and the constructors seed the
 * list's name from an AxisEnum value. Alongside the sets, the axis keeps per-axis display state:
 * collapsed hierarchies, expanded and collapsed tuples, and hierarchies whose subtotals are
 * suppressed. It also holds attached template instances. CleanUpSubtotalExpandsCollapses prunes
 * the display state against the current dimensionality, so it belongs after any change to the
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Serialization;



namespace Pelvazo.Query.QueryParts





{
    
    
    
    
        [Serializable]
        [PreviousTypeName("Pelvazo.Olap.Query.Axis, GarmeFen.Resources")]
        [System.Diagnostics.DebuggerDisplay("Axis: {Name.Value,nq}")]
        public class Axis : QueryObjectBase, ISet, ITemplateAugmentable, IQueryPart
    {
        // Constructor restricted to serialization only to guarantee valid Axis object.
        [ForXmlSerializationOnly]
        public Axis()
        {
        }

    	public bool IncludeSubtotals { get; set; }

        private SerializableHashSet<IPelvazoHierarchy> et = new SerializableHashSet<IPelvazoHierarchy>();

        /// <summary>
        /// Hierarchies collapsed on this axis. CleanUpCollapsedHierarchies drops entries that are
        /// no longer on the axis, and it also drops the axis's first hierarchy.
        /// </summary>
        public SerializableHashSet<IPelvazoHierarchy> CollapsedHierarchies
        {
            get { return et; }
            [ForXmlSerializationOnly]
            set { et = value; }
        }

        private SerializableUnknownTypeList<IPelvazoTuple> eu = new SerializableUnknownTypeList<IPelvazoTuple>();

        /// <summary>
        /// Tuples recorded as expanded. CleanUpExpandCollapseList removes any tuple whose
        /// dimensionality fails the axis's Dimensionality.StartsWith test.
        /// </summary>
        public SerializableUnknownTypeList<IPelvazoTuple> ExpandsList
        {
            get { return eu; }
            [ForXmlSerializationOnly]
            set { eu = value; }
        }

        private SerializableUnknownTypeList<IPelvazoTuple> ev = new SerializableUnknownTypeList<IPelvazoTuple>();

        public SerializableUnknownTypeList<IPelvazoTuple> CollapsesList
        {
            get { return ev; }
            [ForXmlSerializationOnly]
            set { ev = value; }
        }

        private SerializableHashSet<IPelvazoHierarchy> ew = new SerializableHashSet<IPelvazoHierarchy>();

        public SerializableHashSet<IPelvazoHierarchy> SubtotalSuppressHierarchies
        {
            get { return ew; }
            [ForXmlSerializationOnly]
            set { ew = value; }
        }

        /// <summary>
        /// The axis stores no name of its own. Reading or writing Name goes to Sets.Name, so
        /// assigning a new Sets also replaces the name.
        /// </summary>
        public override LocalizableString Name
        {
            get
            {
				return Sets.Name;
            }
            set
            {
                Sets.Name = value;
            }
        }

        public override List<string> Dimensionality
        {
        get { return Sets.Dimensionality; }
        }

        public override List<string> DynamicDimensionality
        {
        get { return Sets.DynamicDimensionality; }
        }

        /// <summary>
        /// An axis is never executable and never needs executing to learn its dimensionality, which
        /// comes straight from Sets.
        /// </summary>
        public override bool IsExecutable
        {
            get { return false; }
        }
        
        public override bool MustExecuteForDimensionality
        {
            get { return false; }
        }

        /// <summary>
        /// Always false here, unlike BaseSet, whose Inline is always true.
        /// </summary>
        public bool Inline
        {
            get { return false; }
        }

        private SetList _sets = new SetList();

        /// <summary>
        /// Assigning null installs a fresh empty SetList, so Sets is never null and the Name and
        /// Dimensionality getters can always reach it.
        /// </summary>
        public SetList Sets
        {
        get { return _sets; }
        [ForXmlSerializationOnly]
        [param: System.Diagnostics.CodeAnalysis.AllowNull]
            set { _sets = value ?? new SetList(); }
        }

        private SerializableUnknownTypeList<TypedTemplateInstance> _templateInstances = new SerializableUnknownTypeList<TypedTemplateInstance>();

        /// <summary>
        /// Null assignments are replaced by an empty list, so the Any() queries in
        /// HasAxisCountTemplate and IsAxisFilterApplied never see null.
        /// </summary>
        public SerializableUnknownTypeList<TypedTemplateInstance> TemplateInstances
        {
            get { return _templateInstances; }
            [ForXmlSerializationOnly]
            [param: System.Diagnostics.CodeAnalysis.AllowNull]
            set { _templateInstances = value ?? new SerializableUnknownTypeList<TypedTemplateInstance>(); }
        }

        /// <summary>
        /// Appends the given sets after the AxisEnum constructor has created and named the list.
        /// </summary>
        public Axis(AxisEnum axis, params ISet[] sets)
            : this(axis)
        {
            Sets.Sets.AddRange(sets);
        }

        /// <summary>
        /// Copies the members of sets.Sets into this axis's own SetList rather than adopting the
        /// passed SetList. The passed list's name is therefore not kept, and the name comes from
        /// axis instead.
        /// </summary>
        public Axis(SetList sets, AxisEnum axis)
            : this(axis)
        {
            Sets.Sets.AddRange(sets.Sets);
        }

		/// <summary>
		/// Chains to the parameterless constructor so the field initializers have built an empty
		/// SetList, then names that list with the enum member's name text.
		/// </summary>
		public Axis(AxisEnum axis) : this() 
		{
			Sets.Name = new LocalizableString(axis.ToString());
		}

        public override T Accept<T>(IQueryPartVisitor<T> visitor)
        {
            return visitor.Axis(this);
        }

        /// <summary>
        /// True when any attached template instance's template resource is the SummaryAxisCount
        /// system resource.
        /// </summary>
        public bool HasAxisCountTemplate
        {
            get
            {
                return TemplateInstances.Any(t => t.TemplateInstance.TemplateResource.Id == SystemResources.SummaryAxisCount);
            }
        }

		/// <summary>
		/// Each step filters a different collection against the same Dimensionality, so their order
		/// does not change the result. Example with dimensionality [Time, Product]: the suppress
		/// set {Time, Geography} becomes {Time}, and the collapsed set {Time, Product} becomes
		/// {Product} because Time is the first hierarchy.
		/// </summary>
		public void CleanUpSubtotalExpandsCollapses()
		{
			CleanUpExpandCollapseList(ExpandsList);
			CleanUpExpandCollapseList(CollapsesList);
			CleanUpCollapsedHierarchies();
			CleanUpHierarchies(SubtotalSuppressHierarchies);
		}

		private void CleanUpCollapsedHierarchies()
		{
			CleanUpHierarchies(CollapsedHierarchies);
			RemoveFirstHierarchy(CollapsedHierarchies);
		}

		private void CleanUpExpandCollapseList(SerializableUnknownTypeList<IPelvazoTuple> list)
		{
			// Keeps a tuple only when Dimensionality.StartsWith is true for the tuple's
			// dimensionality. Tuples left over from hierarchies that are no longer on the axis are
			// dropped.
			list.RemoveAll(t => !Dimensionality.StartsWith(t.Dimensionality));
		}

		private void CleanUpHierarchies(SerializableHashSet<IPelvazoHierarchy> hierarchies)
		{
			// Membership is tested by hierarchy UniqueName against the strings in Dimensionality.
			hierarchies.RemoveWhere(h => !Dimensionality.Contains(h.UniqueName));
		}

		private void RemoveFirstHierarchy(SerializableHashSet<IPelvazoHierarchy> hierarchies)
		{
			// On an empty axis firstHierarchy is null, so only hierarchies whose UniqueName is
			// null would be removed.
			var firstHierarchy = Dimensionality.FirstOrDefault();
			hierarchies.RemoveAll(h => h.UniqueName == firstHierarchy);
		}

        public bool IsAxisFilterApplied
        {
            get
            {
                // Counts as applied when SystemResources.IsAxisFilter accepts any attached
                // template's id. This reads TemplateResourceReference, whereas
                // HasAxisCountTemplate reads TemplateInstance.TemplateResource.
                return TemplateInstances.Any(ti => SystemResources.IsAxisFilter(ti.TemplateResourceReference.Id));
            }
        }
    }
}
