/*
 * Fixes a property to one stored index, e.g. a single element of an array or indexer. Every Get
 * and Set forwards to the wrapped property with that stored index. Whatever index a caller passes
 * in is ignored, so the wrapper behaves like a plain, unindexed property.
 */
using System;
using System.Globalization;

namespace Pelvazo.Web.Core.Resources
{
    class IndexedResourceProperty : IResourceProperty
    {
        private IResourceProperty _property;
        /// <summary>
        /// Index captured at construction and reused for every call.
        /// </summary>
        private object[] _index;

        public IndexedResourceProperty(IResourceProperty property, object[] index)
        {
            _property = property;
            _index = index;
        }

        public Type Type
        {
            get { return _property.Type; }
        }

        public bool IsIndexOrArray
        {
            get { return _property.IsIndexOrArray; }
        }

        public Type[] IndexParamTypes
        {
            get { return _property.IndexParamTypes; }
        }

        public string Name
        {
            get { return _property.Name; }
        }

        public string Get(object resource, object[] index1 = null)
        {
            // index1 is deliberately unused; _index always wins.
            return _property.Get(resource, _index);
        }

        public void Set(object resource, string value, object[] index1 = null)
        {
            _property.Set(resource, value, _index);
        }        

        public string Get(object resource, CultureInfo culture, object[] index1 = null)
        {
            return _property.Get(resource, culture, _index);
        }

        public void Set(object resource, string value, CultureInfo culture, object[] index1 = null)
        {
            _property.Set(resource, value, culture, _index);
        }
    }
}
