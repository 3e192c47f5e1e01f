/*
 * Holds the ordered list of query parts that make up a formula, together with its FormulaType and
 * two flags, FormulaValidated and Valid, both true on a new instance. Every mutator and both
 * component-taking constructors clear FormulaValidated, marking the contents as not yet validated.
 * In this class only the serializer-facing setter and Clone set the flag otherwise. Clone
 * deep-copies the components and then restores both flags from the source.
 */
using System.Collections.Generic;

namespace Pelvazo.Query.QueryParts
{
    using System;
    using System.Diagnostics;
    using Pelvazo.Attributes;
    using Pelvazo.Collections;
    using Pelvazo.Serialization;

    [Serializable]
    [DebuggerDisplay("Formula: {Components.Count} components")]
    [PreviousTypeName("Pelvazo.Olap.Query.Formula, GarmeFen.Resources")]
    public class Formula
    {
        [ForXmlSerializationOnly]
        public Formula()
        {
        }

        public Formula(FormulaType type)
        {
            Type = type;
        }

        /// <summary>
        /// Starts true, so a formula built with only a type counts as validated until its first
        /// change.
        /// </summary>
        private bool _formulaValidated = true;

        public FormulaType Type { get; set; }

        public bool FormulaValidated
        {
            [ForXmlSerializationOnly]
            get { return _formulaValidated; }

            [ForXmlSerializationOnly]
            set { _formulaValidated = value; }
        }
        private bool _isValid = true;

        public bool Valid
        {
            [ForXmlSerializationOnly]
            get { return _isValid; }

            [ForXmlSerializationOnly]
            set { _isValid = value; }
        }

        /// <summary>
        /// Never null: it is initialized here, and the setter swaps a null for an empty list.
        /// </summary>
        private SerializableUnknownTypeList<IQueryPart> _components = new SerializableUnknownTypeList<IQueryPart>();

        public bool InfiniteRecursionProtectAxisFilter { get; set; }

        /// <summary>
        /// Gets or sets the collection of components that make up this formula. The order of the collection indicates
        /// the order in which the components will be written to the XML document.
        /// 
        /// Please use Add, etc. instead of directly manipulating the collection to ensure that the FormulaValidated flag
        /// is properly reset.
        /// </summary>
        public SerializableUnknownTypeList<IQueryPart> Components
        {
            get { return _components; }

            // A null arriving from deserialization is replaced by an empty list.
            [ForXmlSerializationOnly]
            set { _components = value ?? new SerializableUnknownTypeList<IQueryPart>(); }
        }

        public void Add(IQueryPart item)
        {
            Components.Add(item);
            _formulaValidated = false;
        }

        public void AddRange(IEnumerable<IQueryPart> items)
        {
            Components.AddRange(items);
            _formulaValidated = false;
        }

        public void Insert(int index, IQueryPart item)
        {
            Components.Insert(index, item);
            _formulaValidated = false;
        }

        public void InsertRange(int index, IEnumerable<IQueryPart> items)
        {
            Components.InsertRange(index, items);
            _formulaValidated = false;
        }

        public void Remove(IQueryPart item)
        {
            Components.Remove(item);
            _formulaValidated = false;
        }

        public void RemoveAt(int index)
        {
            Components.RemoveAt(index);
            _formulaValidated = false;
        }

        /// <summary>
        /// Clears the flag even when no component has the id. Every component sharing the id is
        /// removed, and the method returns true only if at least one was removed.
        /// </summary>
        public bool RemoveId(Guid id)
        {
            _formulaValidated = false;
            return Components.RemoveAll(qp => qp.Guid == id) > 0;
        }

        public void Clear()
        {
            Components.Clear();
            _formulaValidated = false;
        }

        public Formula(FormulaType type, IEnumerable<IQueryPart> formulaComponents) : this(type)
        {
            Components.AddRange(formulaComponents);
            _formulaValidated = false;
        }

        public Formula(FormulaType type, params IQueryPart[] formulaComponents) : this(type)
        {
            Components.AddRange(formulaComponents);
            _formulaValidated = false;
        }

        /// <summary>
        /// Used by Clone so that adding copied components leaves FormulaValidated as it is until
        /// the source's flags are copied over.
        /// </summary>
        private void AddWithoutValidate(IQueryPart item)
        {
            Components.Add(item);
        }

        /// <summary>
        /// Deep-copies each component through QueryPart.Clone. Type and
        /// InfiniteRecursionProtectAxisFilter are carried over.
        /// </summary>
        public Formula Clone()
        {
            var c = new Formula(Type);
            c.InfiniteRecursionProtectAxisFilter = InfiniteRecursionProtectAxisFilter;
            foreach (var qp in this.Components)
            {
                c.AddWithoutValidate(QueryPart.Clone(qp));
            }
            // Copied after the loop. Because AddWithoutValidate skips the flag, the clone ends
            // with the source's exact validation state; a source with FormulaValidated false
            // yields a clone with false.
            c._formulaValidated = _formulaValidated;
            c._isValid = _isValid;
            return c;
        }
    }
}
