/*
 * Indexes the injected resource views by their resource type's name, and falls back to the view
 * keyed NullResource when a lookup yields null.
 */
using System.Linq;
using Pelvazo.Collections;
using Autofac.AttributeExtensions;

namespace Pelvazo.Web.Core.Resources
{
    [SingleInstance(As = new System.Type[] { typeof(IResourceViewIndex) })]
    public class ResourceViewIndex : IResourceViewIndex
    {
        public static IResourceViewIndex Static;

        private readonly System.Collections.Generic.IDictionary<string, IResourceView> _viewDictionary;

        public ResourceViewIndex( System.Collections.Generic.IEnumerable< IResourceView > viewList )
        {
            // Views sharing a type name are collapsed to one first, because ToDictionary throws on
            // a repeated key.
            var list = viewList.DistinctBy( v => v.ResourceType.Name ).ToList();
            _viewDictionary = list.ToDictionary( rw => rw.ResourceType.Name );
        }

        public System.Collections.Generic.IEnumerable< IResourceView > Values { get { return _viewDictionary.Values; } }

        // If no NullResource view was registered, this indexer throws KeyNotFoundException.
        public IResourceView this[ string key ] { get { return _viewDictionary.Get( key ) ?? _viewDictionary[ "NullResource" ]; } }

        public bool ContainsKey( string key ) { return _viewDictionary.ContainsKey( key ); }
    }
}
