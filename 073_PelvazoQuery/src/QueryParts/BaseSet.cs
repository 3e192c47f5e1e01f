/*
 * Supplies shared state for inline sets: a stored dimensionality list and a list of template
 * instances. The dimensionality is reported as empty for sub-cube filters, and Inline is always
 * true.
 */
using System;
using System.Collections.Generic;

using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;



namespace Pelvazo.Query.QueryParts





{
    [Serializable]
    public abstract class BaseSet : QueryObjectBase, ISet, ITemplateAugmentable, IQueryPart
    {
        private List<String> _dimensionality = new List<String>();
        private SerializableUnknownTypeList<TypedTemplateInstance> _templateInstances = new SerializableUnknownTypeList<TypedTemplateInstance>();

        protected BaseSet()
        {
        }

        public override List<String> Dimensionality
        {
            // For a sub-cube filter, each call returns a new empty list, so edits to it are lost.
            // Otherwise the stored list itself is returned, and callers that change it change the
            // set's dimensionality.
            get { return QueryPart.IsSubCubeFilter(this) ? new List<string>() : _dimensionality; }
        }

        public bool Inline
        {
            get{ return true; }
        }

        public SerializableUnknownTypeList<TypedTemplateInstance> TemplateInstances
        {
            get { return _templateInstances; }
            // Null is replaced by an empty list, so TemplateInstances is never null.
            [ForXmlSerializationOnly]
            set { _templateInstances = value ?? new SerializableUnknownTypeList<TypedTemplateInstance>(); }
        }
    }
}
