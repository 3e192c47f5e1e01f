/*
 * Exposes a shape file resource to views as read-only properties, each computed from the wrapped
 * resource on every access.
 */
using System;
using GarmeFen.Resources.Shapes;
using Pelvazo.Serialization;

namespace GarmeFen.Portal.Models
{
    public class ShapeFileViewModel
    {
        private readonly ShapeFile _resource;

        public ShapeFileViewModel(ShapeFile resource)
        {
            _resource = resource;
        }

        public String Name
        {
            get { return _resource.Name.Value; }
        }

        public String Description
        {
            get { return _resource.Description.Value; }
        }

        public String FileName
        {
            // The name gets a .geojson suffix; for example, Regions gives Regions.geojson.
            get { return _resource.Name.Value + ".geojson"; }
        }

        public String KeyProperty
        {
            get { return _resource.KeyProperty; }
        }

        public RawJson FeatureCollection
        {
            // Each read creates a new RawJson over the stored shape JSON.
            get { return new RawJson(_resource.ShapeJson); }
        }
    }
}
